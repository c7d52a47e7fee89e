// Stands in for the game's Slack web hook (Model.Slack): each message goes to the log instead of the hook.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Model
{
	public class Slack
	{
		public enum Channel { Server, VOC, AbusingAC, AbusingToken }

		readonly Dictionary<string, string> m_params = new Dictionary<string, string>();

		public void addParam(string key, string value) { m_params[key] = value; }

		public void Push(Channel channel, string message, string title) { Send(channel, title + ": " + message); }

		public void PushAbusing(Channel channel) { Send(channel, "abusing"); }

		public void PushVoc(Channel channel, string message, byte[] saveData) { Send(channel, message + " (save data " + saveData.Length + " bytes)"); }

		public void LogPush(string kind) { Send(Channel.Server, "log " + kind); }

		void Send(Channel channel, string text)
		{
			StringBuilder sb = new StringBuilder("Slack #").Append(channel).Append(' ').Append(text);
			foreach (KeyValuePair<string, string> p in m_params) sb.Append(" [").Append(p.Key).Append('=').Append(p.Value).Append(']');
			Debug.Log(sb.ToString());
		}
	}
}
