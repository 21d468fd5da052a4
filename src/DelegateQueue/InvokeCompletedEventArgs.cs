using System;
using System.Reflection;

namespace Agilent.TMFramework.Connectivity.DelegateQueue
{
	/// <summary>
	/// The event that is raised when a delegate scheduled by one of the
	/// InvokeAsync methods that takes a callback (checkCompleted = true) completes. 
	/// It includes the original arguments
	/// and return value (if any).
	/// </summary>
	public class InvokeCompletedEventArgs : EventArgs
	{

		/// <summary>
		/// Holds the result of one completed call so a completion handler can read it after the
		/// call has finished.
		/// </summary>
		private Delegate method; 
		private object[] args;
		private object returnValue; 
		private Exception error; 
 
		public InvokeCompletedEventArgs(Delegate method, object[] args,  
										object returnValue, Exception error) 
		{ 
			this.method = method; 
			this.args = args; 
			this.returnValue = returnValue; 
			this.error = error; 
		}

		/// <summary>
		/// Returns the argument array itself, not a copy, so changes made by a handler are visible
		/// to every other handler.
		/// </summary>
		public object[] GetArgs()
		{
			return args;
		}

		/// <summary>
		/// Returns the delegate (so you can tell what the callee was).
		/// </summary>
		public Delegate Method 
		{ 
			get { return method; }
		} 
 
		/// <summary>
		/// Returns the return value from the delegate (if any and error is null).
		/// </summary>
		public object ReturnValue 
		{ 
			get 
			{
				// Reading the result of a failed call rethrows the failure, wrapped so the
				// callee's exception stays available as the inner exception.
				if (Error != null)
				{
					throw new System.Reflection.TargetInvocationException(Error);
				}
				return returnValue; 
			}
		} 
 
		/// <summary>
		/// The exception that was thrown by the callee (if any), or null.
		/// </summary>
		public Exception Error 
		{ 
			get { return error; }
		} 
 
	}
}
