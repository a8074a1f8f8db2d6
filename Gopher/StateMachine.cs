namespace Gopher
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using UnityEngine;
	using Debug = UnityEngine.Debug;

	/// <summary>
	/// A simple finite state machine data structure.
	/// </summary>
	public class StateMachine<TState, TContext>
		where TState : class, StateMachine<TState, TContext>.IState
	{
		#region Fields

		/// <summary>
		/// The states.
		/// </summary>
		private IDictionary<int, TState> states;

		/// <summary>
		/// Both IDs start at 0. If no state is keyed 0, the first Transit calls no OnExit.
		/// </summary>
		private int previousStateId;
		private int currentStateId;
		private bool isTransitioning;
		private Queue<int> transitionQ;
		#endregion

		#region Constructors
		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="states">A collection of unique states.</param>
		/// <param name="context">Context instance.</param>
		public StateMachine(
			IDictionary<int, TState> states,
			TContext context )
		{
			this.states = states;
			this.transitionQ = new Queue<int>();

			foreach ( TState state in this.states.Values )
			{
				// Every state gets this machine and context. A state shared with another machine
				// would have both overwritten.
				state.StateMachine = this;
				state.Context = context;
			}
		}
		#endregion

		#region Properties
		public int PreviousStateId
		{
			get
			{
				return this.previousStateId;
			}
		}

		/// <summary>
		/// Get the current state ID.
		/// </summary>
		public int CurrentStateId
		{
			get
			{
				return this.currentStateId;
			}
		}

		/// <summary>
		/// Get the current state.
		/// </summary>
		public TState CurrentState
		{
			get
			{
				TState result;
				// An ID with no state gives null, so transiting to it leaves the machine idle and
				// Update does nothing.
				this.states.TryGetValue( this.currentStateId, out result );
				return result;
			}
		}

		/// <summary>
		/// Set if logging is enabled.
		/// Logging is disabled by default.
		/// </summary>
		public bool Logging
		{
			get;
			set;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Change the current state.
		/// Transit actions are deferred until the time no transition is
		/// occuring. This means, transit actions can safely be called during
		/// state-dependent methods.
		/// </summary>
		/// <param name="nextStateId">The next state ID.</param>
		public void Transit( int nextStateId )
		{
			// Enqueued before the check. A Transit from inside OnExit or OnEnter returns here, and
			// the outer loop runs it after the current transition ends.
			this.transitionQ.Enqueue( nextStateId );
			if ( this.isTransitioning )
				return;

			this.isTransitioning = true;
			try
			{
				while ( 0 < this.transitionQ.Count )
				{
					TransitImpl( this.transitionQ.Dequeue() );
				}
			}
			finally
			{
				// Reset even when a state throws. Any IDs left in the queue then run ahead of the
				// ID of the next Transit call.
				this.isTransitioning = false;
			}
		}

		/// <summary>
		/// Non-safe transition code.
		/// </summary>
		private void TransitImpl( int nextStateId )
		{
			TState currentState = this.CurrentState;
			if ( currentState != null )
				currentState.OnExit();

			// This also happens for the same ID, so the state gets OnExit and then OnEnter again.
			this.previousStateId = this.currentStateId;
			this.currentStateId = nextStateId;

			currentState = this.CurrentState;
			if ( currentState != null )
				currentState.OnEnter();
			Log( "entered" );
		}

		/// <summary>
		/// Update the state by one frame.
		/// </summary>
		public void Update()
		{
			TState currentState = this.CurrentState;
			if ( currentState != null )
				currentState.OnUpdate();
		}

		/// <summary>
		/// Outputs a state machine debug log message.
		/// </summary>
		/// <param name="message">A log message.</param>
		[Conditional( "UNITY_DEBUG" )]
		private void Log( string message )
		{
			// Calls compile away unless UNITY_DEBUG is defined. Logging only filters at runtime.
			if ( !this.Logging )
				return;

			TState state = this.CurrentState;
			if ( state != null )
			{
				// For example "IdleState: entered" when the current state's class is IdleState.
				message = string.Format(
					"{0}: {1}",
					state.GetType().Name,
					message );
			}

			Debug.Log( message );
		}
		#endregion


		/// <summary>
		/// A base class for a state within the state machine.
		/// </summary>
		public abstract class BaseState : IState
		{
			#region Properties
			/// <summary>
			/// Get or set the state machine instance.
			/// </summary>
			public StateMachine<TState, TContext> StateMachine
			{
				get;
				set;
			}


			/// <summary>
			/// Get or set the context.
			/// </summary>
			public TContext Context
			{
				get;
				set;
			}
			#endregion

			#region IState Implementation
			/// <summary>
			/// Invoke the initial routine.
			/// </summary>
			public virtual void OnEnter()
			{
			}

			/// <summary>
			/// Invoke an update routine.
			/// </summary>
			public virtual void OnUpdate()
			{
			}

			/// <summary>
			/// Invoke the closing routine.
			/// </summary>
			public virtual void OnExit()
			{
			}
			#endregion
		}

		/// <summary>
		/// An interface to implement in order to be a state.
		/// </summary>
		public interface IState
		{
			/// <summary>
			/// Assign a state machine instance.
			/// </summary>
			StateMachine<TState, TContext> StateMachine { set; }

			/// <summary>
			/// Assign a context instance.
			/// </summary>
			TContext Context { set; }

			/// <summary>
			/// Invoke the initial routine.
			/// </summary>
			void OnEnter();

			/// <summary>
			/// Invoke the update routine.
			/// </summary>
			void OnUpdate();

			/// <summary>
			/// Invoke the closing routine.
			/// </summary>
			void OnExit();
		}
	}
}
