namespace Gopher
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Defers a collection modification until the time a guarded code finishes
	/// executing.
	/// </summary>
	public class ModificationGuard
	{
		#region Fields
		/// <summary>
		/// Indicates if a guarded section of code is currently being executed.
		/// </summary>
		private bool inSection;

		/// <summary>
		/// A queue of collection modifying delegates.
		/// </summary>
		private Queue<Action> modifierQ = new Queue<Action>();
		#endregion

		#region Properties
		/// <summary>
		/// Returns true if a guarded section of code is currently being
		/// executed.
		/// </summary>
		public bool InSection
		{
			get
			{
				return this.inSection;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Guards the collection with a using statement.
		/// If there is already a guarded code being executed, then any
		/// collection modification operations are deferred.
		/// </summary>
		public Section Enter()
		{
			// A nested Enter gets a Section that never flushes. Only the outermost Section runs
			// the queued modifiers, when it is disposed.
			if ( this.inSection )
				return new Section( this, false );

			this.inSection = true;
			return new Section( this, true );
		}

		/// <summary>
		/// Performs all the collection modifications.
		/// </summary>
		private void Flush()
		{
			// Count is re-read on every pass, so modifiers queued by a running modifier also run
			// in this flush, in FIFO order. inSection stays true until the queue is empty.
			while ( 0 < this.modifierQ.Count )
				modifierQ.Dequeue()();
			this.inSection = false;
		}

		/// <summary>
		/// Adds a collection modifier delegate.
		/// If there's no guarded code being execute, then the modifier is
		/// invoked immediately.
		/// </summary>
		public void AddModifier( Action modifier )
		{
			if ( this.inSection )
			{
				this.modifierQ.Enqueue( modifier );
			}
			else
			{
				// Outside a guarded section nothing is iterating, so the change runs at once.
				modifier();
			}
		}
		#endregion

		/// <summary>
		/// When the object is disposed, all the deferred collection
		/// modification delegates are invoked
		/// </summary>
		public struct Section : IDisposable
		{
			#region Fields
			private ModificationGuard guard;
			private bool needsFlush;
			#endregion

			#region Constructors
			/// <summary>
			/// Create an instance.
			/// </summary>
			/// <param name="guard">A modification guard instance.</param>
			/// <param name="needsFlush">If true is specified, at the time the
			/// the instance is disposed, all deferred collection modification
			/// methods are invoked.</param>
			public Section( ModificationGuard guard, bool needsFlush )
			{
				this.guard = guard;
				this.needsFlush = needsFlush;
			}
			#endregion

			#region Methods
			/// <summary>
			/// Performs necessary clean-up.
			/// </summary>
			public void Dispose()
			{
				if ( this.needsFlush )
				{
					// Cleared first, so a second Dispose of this same Section does nothing.
					this.needsFlush = false;
					this.guard.Flush();
				}
			}
			#endregion
		}

	}

}
