using System.Collections.Generic;

namespace Agilent.TMFramework.Connectivity.WorkQueue
{
	/// <summary>
	/// A thread-safe first-in, first-out queue of work items. Callers may also lock on the
	/// instance itself; the queue uses its own lock, so the two never interfere.
	/// </summary>
	public class SimpleWorkFlow
	{
		private readonly Queue<WorkItem> _items = new Queue<WorkItem>();
		private readonly object _lock = new object();

		/// <summary>
		/// Append an item to the end of the queue.
		/// </summary>
		public void QueueWorkItem(WorkItem item)
		{
			lock (_lock)
			{
				_items.Enqueue(item);
			}
		}

		/// <summary>
		/// True while at least one item waits.
		/// </summary>
		public bool WorkAvailable
		{
			get
			{
				lock (_lock)
				{
					return _items.Count > 0;
				}
			}
		}

		/// <summary>
		/// Remove and return the oldest item, or null when the queue is empty.
		/// </summary>
		public WorkItem GetNextWorkItem()
		{
			lock (_lock)
			{
				return _items.Count > 0 ? _items.Dequeue() : null;
			}
		}
	}

	/// <summary>
	/// One queued request: its row index, its type name and the request data.
	/// </summary>
	public class WorkItem
	{
		public WorkItem(int index, string type, object payload)
		{
			Index = index;
			Type = type;
			Payload = payload;
		}

		public int Index { get; private set; }
		public string Type { get; private set; }
		public object Payload { get; private set; }
	}
}
