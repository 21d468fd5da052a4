using System;
using System.Linq;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity;
using Xunit;

/// <summary>
/// Every Form and UserControl of the build can be constructed (its resources and layout load).
/// </summary>
[Collection("IoConfigStore")]
public class FormsTests
{
	[Fact]
	public void EveryFormAndUserControlConstructs()
	{
		var failures = typeof(IocModel).Assembly.GetTypes()
			.Where(t => typeof(ContainerControl).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
			.Select(t =>
			{
				try
				{
					using ((Control)Activator.CreateInstance(t)) { }
					return null;
				}
				catch (Exception e)
				{
					return t.FullName + ": " + (e.InnerException ?? e).Message;
				}
			})
			.Where(f => f != null).ToList();
		Assert.Empty(failures);
	}
}
