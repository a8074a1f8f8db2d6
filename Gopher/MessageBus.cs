/*
 * A single shared bus that delivers struct messages, grouped by their type, to handler delegates
 * whose targets are Unity Behaviours. Publish walks the subscription list for the message type,
 * applies each subscription's optional publisher filter and its enabled/active check, and passes
 * one local copy of the message by reference from handler to handler. Subscribe, Unsubscribe and
 * GC consult a shared guard and, while a publish is iterating, hand their change to it as a
 * closure instead of editing the lists. Publish also sweeps out subscriptions whose Behaviour has
 * been destroyed once more than 29 seconds of unscaled time have passed since the last sweep.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Gopher {

public class MessageBus {
	/// <summary>
	/// Seconds of unscaled time that must pass before Publish sweeps again.
	/// </summary>
	private const float GCInterval = 29f;
	private static MessageBus instance;
	/// <summary>
	/// Starts at 0, so the first automatic sweep happens on a Publish after 29 seconds of unscaled
	/// time.
	/// </summary>
	private float lastGCAt;

	public MessageBus() {
	}

	/// <summary>
	/// Created on first read; the public constructor still allows separate buses with their own
	/// subscriptions.
	/// </summary>
	public static MessageBus Instance {
		get {
			if (instance == null) {
				instance = new MessageBus();
			}
			return instance;
		}
	}

	/// <summary>
	/// When false, Publish never sweeps, but GC can still be called directly.
	/// </summary>
	public bool useGC = true;

	/// <summary>
	/// By ref, so a change one handler makes to the message is seen by the handlers after it in the
	/// list.
	/// </summary>
	public delegate void Handler<TMessage>(ref TMessage message, UnityEngine.Component publisher);

	/// <summary>
	/// List order is delivery order; re-subscribing a handler moves it to the end.
	/// </summary>
	private Dictionary<Type, List<Subscription>> subscriptionsByMessage = new Dictionary<Type, List<Subscription>>();

	public void Subscribe<TMessage>(Handler<TMessage> handler) where TMessage : struct {
		Subscribe<TMessage>(handler, null, false);
	}

	public void Subscribe<TMessage>(Handler<TMessage> handler, GameObject publisherContainer) where TMessage : struct {
		Subscribe<TMessage>(handler, publisherContainer, false);
	}

	public void Subscribe<TMessage>(Handler<TMessage> handler, bool ignoresHandlerActive) where TMessage : struct {
		Subscribe<TMessage>(handler, null, ignoresHandlerActive);
	}

	/// <summary>
	/// A null publisherContainer accepts every publisher; ignoresHandlerActive delivers even to
	/// disabled or inactive Behaviours.
	/// </summary>
	public void Subscribe<TMessage>(Handler<TMessage> handler,
			GameObject publisherContainer, bool ignoresHandlerActive) where TMessage : struct {
		// Editing the list inside Publish's loop would skip or repeat entries, so during a section
		// the change goes to the guard.
		if (modificationGuard.InSection) {
			modificationGuard.AddModifier(() => SubscribeImpl(handler,
					publisherContainer, ignoresHandlerActive));
		} else {
			SubscribeImpl(handler, publisherContainer, ignoresHandlerActive);
		}
	}

	private void SubscribeImpl<TMessage>(Handler<TMessage> handler,
			GameObject publisherContainer, bool ignoresHandlerActive) where TMessage : struct {
		// Handle and GCImpl cast Target to Behaviour, so static methods (null Target) and other
		// targets are rejected here.
		if (!(handler.Target is Behaviour)) {
			throw new ArgumentException("handler's Target should be subclass of Behaviour.");
		}
		List<Subscription> subscriptions;
		if (subscriptionsByMessage.ContainsKey(typeof(TMessage))) {
			subscriptions = subscriptionsByMessage[typeof(TMessage)];
		} else {
			subscriptions = new List<Subscription>();
			subscriptionsByMessage[typeof(TMessage)] = subscriptions;
		}

		// Removes an existing subscription that has the same handler.
		var existingSubscriptionIndex = subscriptions.FindIndex(x =>
				(x.GetHandler<TMessage>() == handler));
		// Delegate == matches on target and method, so subscribing the same method of the same
		// object again replaces the entry, updating its filter and flag.
		if (0 <= existingSubscriptionIndex) {
			subscriptions.RemoveAt(existingSubscriptionIndex);
		}

		subscriptions.Add(new Subscription(handler,
				publisherContainer, ignoresHandlerActive));
	}

	public void Unsubscribe<TMessage>(Handler<TMessage> handler) where TMessage : struct {
		if (modificationGuard.InSection) {
			modificationGuard.AddModifier(() => UnsubscribeImpl(handler));
		} else {
			UnsubscribeImpl(handler);
		}
	}

	private void UnsubscribeImpl<TMessage>(Handler<TMessage> handler) where TMessage : struct {
		List<Subscription> subscriptions;
		if (subscriptionsByMessage.TryGetValue(typeof(TMessage), out subscriptions)) {
			// Removes every matching entry; an unknown type or absent handler changes nothing.
			subscriptions.RemoveAll(x => (x.GetHandler<TMessage>() == handler));
		}
	}

	private ModificationGuard modificationGuard = new ModificationGuard();

	public void Publish<TMessage>(TMessage message, UnityEngine.Component publisher) where TMessage : struct {
		// Unity's bool conversion is false for a null or destroyed component, so such a publish
		// reaches no handler.
		if (!publisher) {
			return;
		}

		// The using block disposes the section even when a handler throws.
		using (var section = modificationGuard.Enter()) {
			List<Subscription> subscriptions;
			if (subscriptionsByMessage.TryGetValue(typeof(TMessage), out subscriptions)) {
				var publisherContainer = publisher.gameObject;
				// Count is reread each pass rather than cached.
				for (var i = 0; i < subscriptions.Count; i++) {
					var subscription = subscriptions[i];
					if (subscription.MatchesPublisherContainer(publisherContainer)) {
						subscription.Handle(ref message, publisher);
					}
				}
			}
		}

		// After the using block, so the sweep is not issued from inside this publish's own
		// section.
		if (this.useGC) {
			// Do GC occasionally
			var now = Time.unscaledTime;
			// With lastGCAt 0 and now 30, 30 - 0 > 29 sweeps and sets lastGCAt to 30; the next
			// sweep needs now above 59.
			if (GCInterval < (now - lastGCAt)) {
				lastGCAt = now;
				GC();
			}
		}
	}

	public void GC() {
		if (modificationGuard.InSection) {
			modificationGuard.AddModifier(() => GCImpl());
		} else {
			GCImpl();
		}
	}

	private void GCImpl() {
		// Dead entries are gathered first because removing from a list during foreach throws
		// InvalidOperationException.
		foreach (var subscriptions in subscriptionsByMessage.Values) {
			foreach (var subscription in subscriptions) {
				var handler = subscription.GetHandler();
				var handlerBehaviour = (Behaviour)handler.Target;
				if (!handlerBehaviour) {  // == null
					subscriptionsToRemove.Add(subscription);
				}
			}
			foreach (var subscription in subscriptionsToRemove) {
				subscriptions.Remove(subscription);
			}
			// The scratch list is shared, so it is emptied before the next message type.
			subscriptionsToRemove.Clear();
		}
	}

	private List<Subscription> subscriptionsToRemove = new List<Subscription>();

	/// <summary>
	/// Holds the handler as an untyped Delegate so one class serves every message type; keying the
	/// lists by typeof(TMessage) keeps the casts back in GetHandler&lt;TMessage&gt; valid.
	/// </summary>
	class Subscription {
		private Delegate handler;
		private GameObject publisherContainer;
		private bool ignoresHandlerActive;

		public Subscription(Delegate handler,
				GameObject publisherContainer, bool ignoresHandlerActive) {
			this.handler = handler;
			this.publisherContainer = publisherContainer;
			this.ignoresHandlerActive = ignoresHandlerActive;
		}

		public Delegate GetHandler() {
			return handler;
		}

		public Handler<TMessage> GetHandler<TMessage>() where TMessage : struct {
			return (Handler<TMessage>)handler;
		}

		// Retruns true when matched or subscription is not filtered.
		public bool MatchesPublisherContainer(GameObject publisherContainer) {
			// The object cast makes this a plain reference null check, so a destroyed container
			// still filters and then matches no live publisher.
			if ((object)this.publisherContainer != null) {
				return object.ReferenceEquals(this.publisherContainer, publisherContainer);
			}

			return true;
		}

		// Assumes Handler<TMessage> instance is this.handler.
		public void Handle<TMessage>(ref TMessage message, Component publisher) where TMessage : struct {
			var handler = GetHandler<TMessage>();
			var handlerBehaviour = (Behaviour)handler.Target;
			// A destroyed Behaviour is skipped here but stays listed until a sweep removes it.
			if (handlerBehaviour) {
				// activeInHierarchy is false when the object or any parent is inactive.
				var isHandlerActive = this.ignoresHandlerActive
						|| (handlerBehaviour.enabled
								&& handlerBehaviour.gameObject.activeInHierarchy);
				if (isHandlerActive) {
					handler(ref message, publisher);
				}
			}
		}
	}
}

}  // namespace Gopher
