/*
 * Drives a StateMachine of one state class that writes to a shared log list. State 2 transits to 3
 * from inside its OnEnter. The log shows that call queued: B finishes entering, then exits, and
 * only then does C enter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Gopher;
using Xunit;

public class StateMachineTests
{
	class IdleState : StateMachine<IdleState, List<string>>.BaseState
	{
		public string id;
		public int? transitOnEnter;

		public override void OnEnter()
		{
			if ( transitOnEnter.HasValue )
				StateMachine.Transit( transitOnEnter.Value );
			Context.Add( id + " enter" );
		}

		public override void OnUpdate() { Context.Add( id + " update" ); }
		public override void OnExit() { Context.Add( id + " exit" ); }
	}

	static StateMachine<IdleState, List<string>> Make( List<string> log )
	{
		return new StateMachine<IdleState, List<string>>( new Dictionary<int, IdleState>
		{
			{ 1, new IdleState { id = "A" } },
			{ 2, new IdleState { id = "B", transitOnEnter = 3 } },
			{ 3, new IdleState { id = "C" } },
		}, log );
	}

	[Fact]
	public void TransitsUpdatesAndQueuesTransitsFromInsideAState()
	{
		var log = new List<string>();
		var machine = Make( log );

		machine.Transit( 1 );
		machine.Update();
		Assert.Equal( "A", machine.CurrentState.id );
		machine.Transit( 2 );
		Assert.Equal( new[] { "A enter", "A update", "A exit", "B enter", "B exit", "C enter" }, log );
		// PreviousStateId is 2, not 1, because the queued transit left from B.
		Assert.Equal( 2, machine.PreviousStateId );
		Assert.Equal( "C", machine.CurrentState.id );

		// Transiting to an id with no state leaves no current state, and Update then logs nothing.
		machine.Transit( 9 );
		log.Clear();
		machine.Update();
		Assert.Null( machine.CurrentState );
		Assert.Empty( log );
	}

	[Fact]
	public void LogsEachEnteredStateWhenLoggingIsOn()
	{
		var machine = Make( new List<string>() );
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut( output );
		try
		{
			machine.Transit( 1 );
			// Logging is switched on only after state 1 is entered, so only the entry into state 3
			// is written, under the state's type name.
			machine.Logging = true;
			machine.Transit( 3 );
		}
		finally
		{
			Console.SetOut( console );
		}
		Assert.Equal( "IdleState: entered" + Environment.NewLine, output.ToString() );
	}
}
