/*
 * Provides a string-keyed event bus in three shapes, with zero, one or two typed arguments, all of
 * which store and fetch handlers through MessengerInternal. Listeners are either Actions, which
 * only receive the arguments, or Funcs, whose results a broadcaster collects through a returnCall
 * callback. Each broadcast first passes the event name and mode to
 * MessengerInternal.OnBroadcasting, then fetches handlers of the matching delegate type and calls
 * them in array order. Overloads without a mode use MessengerInternal.DEFAULT_MODE.
 */
using System;
using System.Linq;

public static class Messenger {
	#region basic

	public static void AddListener( string eventType, Action handler ) {
		MessengerInternal.AddListener( eventType, handler );
	}

	public static void AddListener<TReturn>( string eventType, Func<TReturn> handler ) {
		MessengerInternal.AddListener( eventType, handler );
	}

	public static void RemoveListener( string eventType, Action handler ) {
		MessengerInternal.RemoveListener( eventType, handler );
	}

	public static void RemoveListener<TReturn>( string eventType, Func<TReturn> handler ) {
		MessengerInternal.RemoveListener( eventType, handler );
	}

	public static void Broadcast( string eventType ) {
		Broadcast( eventType, MessengerInternal.DEFAULT_MODE );
	}

	public static void Broadcast<TReturn>( string eventType, Action<TReturn> returnCall ) {
		Broadcast( eventType, returnCall, MessengerInternal.DEFAULT_MODE );
	}

	/// <summary>
	/// Listeners are fetched as Action for this event. If none are registered nothing runs,
	/// although OnBroadcasting has already been called with the mode.
	/// </summary>
	public static void Broadcast( string eventType, MessengerMode mode ) {
		MessengerInternal.OnBroadcasting( eventType, mode );

		var delegates = MessengerInternal.GetInvocationList<Action>( eventType );

		if( delegates != null ) {
			for( var i = 0; i < delegates.Length; ++i ) {
				delegates[ i ]();
			}
		}
	}

	public static void Broadcast<TReturn>( string eventType, Action<TReturn> returnCall, MessengerMode mode ) {
		MessengerInternal.OnBroadcasting( eventType, mode );

		var delegates = MessengerInternal.GetInvocationList<Func<TReturn>>( eventType );

		if( delegates == null ) {
			return;
		}

		// Select is lazy, so each listener runs only when the loop reaches it, and its result goes
		// to returnCall before the next listener is called. An exception in either call stops the
		// remaining listeners.
		foreach( var result in delegates.Select( del => del() ) ) {
			returnCall( result );
		}
	}

	#endregion
}

#region <T> arg

public static class Messenger<T> {
	#region basic

	public static void AddListener( string eventType, Action<T> handler ) {
		MessengerInternal.AddListener( eventType, handler );
	}

	public static void AddListener<TReturn>( string eventType, Func<T, TReturn> handler ) {
		MessengerInternal.AddListener( eventType, handler );
	}

	public static void RemoveListener( string eventType, Action<T> handler ) {
		MessengerInternal.RemoveListener( eventType, handler );
	}

	public static void RemoveListener<TReturn>( string eventType, Func<T, TReturn> handler ) {
		MessengerInternal.RemoveListener( eventType, handler );
	}

	public static void Broadcast( string eventType, T arg1 ) {
		Broadcast( eventType, arg1, MessengerInternal.DEFAULT_MODE );
	}

	public static void Broadcast<TReturn>( string eventType, T arg1, Action<TReturn> returnCall ) {
		Broadcast( eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE );
	}

	/// <summary>
	/// Works the same way as the argument-free version, and arg1 is passed unchanged to every
	/// Action&lt;T&gt; handler.
	/// </summary>
	public static void Broadcast( string eventType, T arg1, MessengerMode mode ) {
		MessengerInternal.OnBroadcasting( eventType, mode );

		var delegates = MessengerInternal.GetInvocationList<Action<T>>( eventType );

		if( delegates != null ) {
			for( var i = 0; i < delegates.Length; ++i ) {
				delegates[ i ]( arg1 );
			}
		}
	}

	public static void Broadcast<TReturn>( string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode ) {
		MessengerInternal.OnBroadcasting( eventType, mode );

		var delegates = MessengerInternal.GetInvocationList<Func<T, TReturn>>( eventType );

		if( delegates == null ) {
			return;
		}

		// As in the argument-free version, listener calls and returnCall calls alternate one at a
		// time, and each listener gets arg1.
		foreach( var result in delegates.Select( del => del( arg1 ) ) ) {
			returnCall( result );
		}
	}

	#endregion
}

#endregion

#region <T, U> arg

/// <summary>
/// Two-argument variant. FinishReached broadcasts ACTION_DONE through it as Messenger&lt;string,
/// int&gt;, with a key and an amount.
/// </summary>
public static class Messenger<T, U> {
	#region basic

	public static void AddListener( string eventType, Action<T, U> handler ) {
		MessengerInternal.AddListener( eventType, handler );
	}

	public static void AddListener<TReturn>( string eventType, Func<T, U, TReturn> handler ) {
		MessengerInternal.AddListener( eventType, handler );
	}

	public static void RemoveListener( string eventType, Action<T, U> handler ) {
		MessengerInternal.RemoveListener( eventType, handler );
	}

	public static void RemoveListener<TReturn>( string eventType, Func<T, U, TReturn> handler ) {
		MessengerInternal.RemoveListener( eventType, handler );
	}

	public static void Broadcast( string eventType, T arg1, U arg2 ) {
		Broadcast( eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE );
	}

	public static void Broadcast<TReturn>( string eventType, T arg1, U arg2, Action<TReturn> returnCall ) {
		Broadcast( eventType, arg1, arg2, returnCall, MessengerInternal.DEFAULT_MODE );
	}

	/// <summary>
	/// arg1 and arg2 reach every Action&lt;T, U&gt; handler in the fetched order. With no handlers,
	/// only OnBroadcasting runs.
	/// </summary>
	public static void Broadcast( string eventType, T arg1, U arg2, MessengerMode mode ) {
		MessengerInternal.OnBroadcasting( eventType, mode );

		var delegates = MessengerInternal.GetInvocationList<Action<T, U>>( eventType );

		if( delegates != null ) {
			for( var i = 0; i < delegates.Length; ++i ) {
				delegates[ i ]( arg1, arg2 );
			}
		}
	}

	public static void Broadcast<TReturn>( string eventType, T arg1, U arg2, Action<TReturn> returnCall, MessengerMode mode ) {
		MessengerInternal.OnBroadcasting( eventType, mode );

		var delegates = MessengerInternal.GetInvocationList<Func<T, U, TReturn>>( eventType );

		if( delegates == null ) {
			return;
		}

		// Results are handed to returnCall one per listener as each listener finishes, in the
		// fetched order.
		foreach( var result in delegates.Select( del => del( arg1, arg2 ) ) ) {
			returnCall( result );
		}
	}

	#endregion
}

#endregion
