/*
 * Exercises the event hub two ways: through the static StrafeRunEventManager once its component is
 * in the scene, and through a GenericEventManager instance, checking delivery, unsubscription,
 * error logging and duplicate registration.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Event = StrafeRunEventManager.GeneralGUIEvent;

public class EventTests : SceneTest
{
	[Fact]
	public void ManagerRegistersEventsInAwake_AndPublishesToSubscribersUntilUnsubscribed()
	{
		Add<StrafeRunEventManager>("Events");
		var received = new List<object>();
		// One delegate variable lets Unsubscribe receive the same callback that was subscribed.
		GenericEventManager.GenericEventCallback callback = received.Add;

		StrafeRunEventManager.Subscribe(Event.ApplyScore, callback);
		StrafeRunEventManager.Publish(Event.ApplyScore, 5);
		StrafeRunEventManager.Publish(Event.ApplyScore);
		StrafeRunEventManager.Unsubscribe(Event.ApplyScore, callback);
		StrafeRunEventManager.Publish(Event.ApplyScore, 7);

		// A Publish without a value delivers null, and the 7 sent after Unsubscribe never arrives.
		Assert.Equal(new object[] { 5, null }, received);
	}

	[Fact]
	public void ThrowingCallbackIsLogged_IgnoredCallbackSkipped_SecondRegistrationLogged()
	{
		var manager = new GenericEventManager(new List<int> { 1 });
		var received = new List<object>();
		GenericEventManager.GenericEventCallback ignored = received.Add;
		manager.Subscribe(1, o => { throw new InvalidOperationException("callback failed"); });
		manager.Subscribe(1, o => received.Add("after " + o));
		manager.Subscribe(1, ignored);

		// The first callback throws, yet the next still runs, and the callback named in Publish is
		// skipped although subscribed.
		manager.Publish(1, ignored, "x");

		Assert.Equal(new object[] { "after x" }, received);
		Assert.Contains(errors, e => e.Contains("callback failed"));

		errors.Clear();
		var registry = new GenericEventManager();
		registry.Init<Event>();
		Assert.Empty(errors);
		registry.Init<Event>();
		Assert.Single(errors);
	}
}
