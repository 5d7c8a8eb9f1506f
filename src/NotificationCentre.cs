using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passes notifications by name: a post reaches every observer of that name through
/// SendMessage, with the Notification as its value. Observers whose objects are gone are skipped.
/// </summary>
public static class NotificationCentre {
	static Dictionary<string, List<Component>> Observers = new Dictionary<string, List<Component>>();

	public static void AddObserver(Component observer, string name) {
		List<Component> list;
		if (!Observers.TryGetValue(name, out list)) {
			list = new List<Component>();
			Observers[name] = list;
		}
		if (!list.Contains(observer)) {
			list.Add(observer);
		}
	}

	public static void PostNotification(Component sender, string name) {
		List<Component> list;
		if (!Observers.TryGetValue(name, out list)) {
			return;
		}
		Notification note = new Notification(sender, name);
		// A copy, so that a handler may add observers while the post goes round.
		foreach (Component observer in list.ToArray()) {
			if (observer) {
				observer.SendMessage(name, note, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
