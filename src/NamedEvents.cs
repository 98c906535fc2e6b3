/*
 * Opens a named system-wide event, creating it if absent, or polls until another party creates it.
 */
using System.Threading;

namespace RallaLin {
	public static class NamedEvents {

		public static EventWaitHandle OpenOrCreate(string name, bool initialState, EventResetMode mode) {
			EventWaitHandle handler = null;
			try {
				handler = EventWaitHandle.OpenExisting(name);
			}
			catch (WaitHandleCannotBeOpenedException) {
				// The initial state and reset mode apply only when the event is newly created.
				handler = new EventWaitHandle(initialState, mode, name);
			}
			return handler;
		}

		public static EventWaitHandle OpenOrWait(string name, int timeout) {
			EventWaitHandle handler = null;
			int timer = 0;
			while (handler == null && timer <= timeout) {
				try {
					handler = EventWaitHandle.OpenExisting(name);
				}
				catch (WaitHandleCannotBeOpenedException) {
					// Elapsed time counts only the sleeps, so a timeout of 200 gives five failed
					// tries before null is returned.
					timer += 50;
					Thread.Sleep(50);
				}
			}
			return handler;
		}
	}
}
