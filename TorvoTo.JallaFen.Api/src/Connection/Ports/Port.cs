/*
 * Base class for device ports. Send passes a message id and payload to the subclass's
 * InternalSend. Subclasses report incoming responses and write failures through the protected
 * Invoke methods, which raise the public events. AddTimer keeps a one-second timer per sent id in
 * a locked list, and ResponseTimeout is raised unless a response or error for that id removes the
 * timer first.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.Miscellaneous;
using TorvoTo.JallaFen.Api.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
	public abstract class Port : ModelBase, IPort
	{
		public abstract bool IsConnected { get; }

		public abstract string PortName { get; }

		public event Action<ResponseMessage> ResponseReceived;
		public event Action TransmittingFailed;
		public event EventHandler<MessageId> ResponseTimeout;

		public abstract Task<bool> Connect();
		public abstract void Disconnect();

		public void Send(MessageId id, byte[] data)
		{
			var success = InternalSend(id, data);
			var msg = $"Send [0x{(byte)id:X2}: {id}] {BitConverter.ToString(data)}";
		}

		protected abstract bool InternalSend(MessageId id, byte[] data);

		/// <summary>
		/// A general error names the message it answers, so that message's timer is stopped here.
		/// Ordinary responses are matched by the subclass before it calls this.
		/// </summary>
		protected void InvokeMessageReceived(ResponseMessage response)
		{
			if (response is GeneralErrorResponseMessage geMessage)
			{
				RemoveTimer(geMessage.RelatedMessageId);
			}
			ResponseReceived?.Invoke(response);
		}

		protected void InvokeTransmittingFailed()
		{
			TransmittingFailed?.Invoke();
		}

		/// <summary>
		/// A list of pairs, so the same id can be pending more than once. Every access locks it
		/// because timers elapse on pool threads.
		/// </summary>
		private List<KeyValuePair<MessageId, Timer>> _timers = new List<KeyValuePair<MessageId, Timer>>();

		protected void AddTimer(MessageId id)
		{
			lock (_timers)
			{
				var timer = new Timer(1000);
				timer.Elapsed += OnTimerElapsed;
				timer.Start();
				_timers.Add(new KeyValuePair<MessageId, Timer>(id, timer));
			}
		}

		protected void RemoveTimer(MessageId id)
		{
			lock (_timers)
			{
				var timer = _timers.FirstOrDefault(t => t.Key == id);
				// A stored pair always holds a timer, so only the not-found default has a null
				// value. Only the first entry with this id is removed.
				if (!timer.Equals(default(KeyValuePair<MessageId, Timer>))) // default ges bei nicht gefunden
				{
					DisableElapsed(timer.Value);
					_timers.Remove(timer);
				}
			}
		}

		protected void ClearTimers()
		{
			lock (_timers)
			{
				foreach (var (key, timer) in _timers)
				{
					DisableElapsed(timer);
				}
				_timers.Clear();
			}
		}

		private void DisableElapsed(Timer timer)
		{
			timer.Stop();
			timer.Elapsed -= OnTimerElapsed;
			timer.Dispose();
		}

		private void OnTimerElapsed(object s, ElapsedEventArgs e)
		{
			try
			{
				var timer = s as Timer;
				var found = false;
				MessageId id = 0;

				lock (_timers)
				{
					var element = _timers.FirstOrDefault(x => x.Value == timer);

					// default ges bei nicht gefunden
					if (!element.Equals(default(KeyValuePair<MessageId, Timer>)))
					{
						DisableElapsed(timer);
						_timers.Remove(element);
						id = element.Key;
						found = true;
					}
				}

				// If a response removed the timer between its elapsing and this lock, the lookup
				// fails and no timeout is raised.
				if (found) ResponseTimeout?.Invoke(this, id);
			}
			catch
			{
			}
		}
	}
}
