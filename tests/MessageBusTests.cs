/*
 * Tests MessageBus with a struct message and ref handlers on a test behaviour, and tests
 * ModificationGuard on its own. Each test makes a fresh bus. Every GameObject still lands in the
 * static scene list, and Engine.Frame moves the static clock, so that state outlives a test; the
 * assembly turns off parallel runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Gopher;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MessageBusTests
{
	struct Hit
	{
		public int damage;
	}

	class Receiver : MonoBehaviour
	{
		public List<int> received = new List<int>();
		public Action onHit = () => { };

		public void Record( ref Hit hit, Component publisher )
		{
			received.Add( hit.damage );
			onHit();
		}

		public void Double( ref Hit hit, Component publisher )
		{
			hit.damage *= 2;
		}
	}

	static Receiver Make( string name )
	{
		return new GameObject( name, typeof( Receiver ) ).GetComponent<Receiver>();
	}

	static void Publish( MessageBus bus, int damage, Component publisher )
	{
		bus.Publish( new Hit { damage = damage }, publisher );
	}

	[Fact]
	public void PublishesByRefAndFiltersByPublisherContainer()
	{
		var bus = new MessageBus();
		Receiver all = Make( "All" ), filtered = Make( "Filtered" );
		Transform publisher = new GameObject( "Publisher" ).transform, other = new GameObject( "Other" ).transform;
		// Order matters here: Double runs before Record on the same ref message, so publishing 3
		// records 6 and publishing 5 records 10. The filtered handler is limited to the
		// publisher's object, so it gets only the 6.
		bus.Subscribe<Hit>( all.Double );
		bus.Subscribe<Hit>( all.Record );
		bus.Subscribe<Hit>( filtered.Record, publisher.gameObject );

		Publish( bus, 3, publisher );
		Publish( bus, 5, other );
		Assert.Equal( new[] { 6, 10 }, all.received );
		Assert.Equal( new[] { 6 }, filtered.received );
	}

	[Fact]
	public void SkipsInactiveHandlersUnlessTheyIgnoreIt()
	{
		var bus = new MessageBus();
		Receiver disabled = Make( "Disabled" ), inactive = Make( "Inactive" ), ignoring = Make( "Ignoring" );
		bus.Subscribe<Hit>( disabled.Record );
		bus.Subscribe<Hit>( inactive.Record );
		bus.Subscribe<Hit>( ignoring.Record, true );
		disabled.enabled = false;
		inactive.gameObject.SetActive( false );
		ignoring.gameObject.SetActive( false );

		Publish( bus, 1, ignoring );
		Assert.Empty( disabled.received );
		Assert.Empty( inactive.received );
		Assert.Equal( new[] { 1 }, ignoring.received );
	}

	[Fact]
	public void RefusesHandlersAndPublishersThatCannotTakePart()
	{
		var bus = new MessageBus();
		// A lambda whose target is no behaviour is expected to be refused with ArgumentException.
		Assert.Throws<ArgumentException>( () => bus.Subscribe<Hit>( ( ref Hit hit, Component publisher ) => { } ) );

		Receiver listener = Make( "Listener" ), destroyed = Make( "Destroyed" );
		bus.Subscribe<Hit>( listener.Record );
		Object.Destroy( destroyed.gameObject );
		// A destroyed publisher and a null one are each expected to reach no handler.
		Publish( bus, 1, destroyed );
		Publish( bus, 1, null );
		Assert.Empty( listener.received );
	}

	[Fact]
	public void DefersChangesMadeWhilePublishing()
	{
		var bus = new MessageBus();
		Receiver first = Make( "First" ), second = Make( "Second" );
		// The handler unsubscribes itself and subscribes another while the bus is still
		// publishing. Neither change may apply until that publish ends, so the second publish
		// reaches only second.
		first.onHit = () =>
		{
			bus.Unsubscribe<Hit>( first.Record );
			bus.Subscribe<Hit>( second.Record );
		};
		bus.Subscribe<Hit>( first.Record );

		Publish( bus, 1, first );
		Assert.Empty( second.received );
		Publish( bus, 2, first );
		Assert.Equal( new[] { 1 }, first.received );
		Assert.Equal( new[] { 2 }, second.received );
	}

	static int Subscriptions( MessageBus bus )
	{
		var byMessage = (IDictionary)typeof( MessageBus )
			.GetField( "subscriptionsByMessage", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( bus );
		return byMessage.Values.Cast<ICollection>().Sum( subscriptions => subscriptions.Count );
	}

	[Fact]
	public void CollectsDestroyedHandlersEvery29Seconds()
	{
		var bus = new MessageBus();
		Receiver publisher = Make( "Publisher" ), handler = Make( "Handler" );
		// Each Engine.Frame(30) moves the static unscaled time 30 s on. The destroyed handler is
		// expected to stay counted on a publish at the same moment and to be gone on the publish
		// after the next 30 s step.
		Engine.Frame( 30 );
		Publish( bus, 1, publisher );
		bus.Subscribe<Hit>( handler.Record );
		Object.Destroy( handler.gameObject );

		Publish( bus, 1, publisher );
		Assert.Equal( 1, Subscriptions( bus ) );
		Engine.Frame( 30 );
		Publish( bus, 1, publisher );
		Assert.Equal( 0, Subscriptions( bus ) );
	}

	[Fact]
	public void ModificationGuardRunsModifiersWhenTheOutermostSectionEnds()
	{
		var guard = new ModificationGuard();
		var log = new List<string>();
		// Modifiers added inside nested sections wait until the outermost section is disposed and
		// then run in the order they were added. A modifier added outside any section runs at
		// once.
		using ( guard.Enter() )
		{
			using ( guard.Enter() )
				guard.AddModifier( () => log.Add( "a" ) );
			guard.AddModifier( () => log.Add( "b" ) );
			Assert.Empty( log );
		}
		Assert.Equal( new[] { "a", "b" }, log );
		guard.AddModifier( () => log.Add( "c" ) );
		Assert.Equal( 3, log.Count );
	}
}
