using System;
using System.Reflection;

namespace Agilent.TMFramework.Connectivity
{
	/// <summary>
	/// Finds the configuration agents that report and configure the interfaces of one kind each.
	/// </summary>
	public interface IConfigAgentDiscovery
	{
		void LoadConfigAgents();

		ConfigAgentRecord[] Agents();
	}

	/// <summary>
	/// One loaded configuration agent. Records sort by AutoConfigPriority (lowest first), then by name.
	/// </summary>
	public class ConfigAgentRecord : IComparable
	{
		private string m_agentName;
		private object m_instance;
		private Type m_type;

		public ConfigAgentRecord(string agentName, object instance, Type type)
		{
			m_agentName = agentName;
			m_instance = instance;
			m_type = type;
		}

		public string AgentName
		{
			get { return m_agentName; }
		}

		public object Instance
		{
			get { return m_instance; }
		}

		public Type Type
		{
			get { return m_type; }
		}

		/// <summary>The agent's own AutoConfigPriority property; 0 when it has none.</summary>
		public int AutoConfigPriority
		{
			get
			{
				object value = Get("AutoConfigPriority");
				return value is int ? (int)value : 0;
			}
		}

		/// <summary>Reads a public property of the agent; null when it has no such property.</summary>
		public object Get(string property)
		{
			PropertyInfo info = m_type.GetProperty(property);
			return info == null ? null : info.GetValue(m_instance, null);
		}

		/// <summary>Calls a public method of the agent.</summary>
		public object Call(string method, params object[] args)
		{
			return m_type.GetMethod(method).Invoke(m_instance, args);
		}

		public int CompareTo(object obj)
		{
			ConfigAgentRecord other = (ConfigAgentRecord)obj;
			int result = AutoConfigPriority.CompareTo(other.AutoConfigPriority);
			return result != 0 ? result : string.Compare(m_agentName, other.m_agentName, StringComparison.OrdinalIgnoreCase);
		}
	}
}
