// Stand-in for the Messenger event bus: listeners by message name, called on Broadcast.
using System;
using System.Collections.Generic;
using System.Linq;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

public static class Messenger {
    static Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();

    static List<Delegate> Listeners(string eventType) {
        if (!eventTable.TryGetValue(eventType, out List<Delegate> list)) eventTable[eventType] = list = new List<Delegate>();
        return list;
    }

    public static void AddListener(string eventType, Callback handler) { Listeners(eventType).Add(handler); }
    public static void AddListener<T>(string eventType, Callback<T> handler) { Listeners(eventType).Add(handler); }
    public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Listeners(eventType).Add(handler); }

    public static void Broadcast(string eventType) {
        foreach (Callback c in Listeners(eventType).OfType<Callback>().ToList()) c();
    }

    public static void Broadcast<T>(string eventType, T arg1) {
        foreach (Callback<T> c in Listeners(eventType).OfType<Callback<T>>().ToList()) c(arg1);
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2) {
        foreach (Callback<T, U> c in Listeners(eventType).OfType<Callback<T, U>>().ToList()) c(arg1, arg2);
    }

    // Drops every listener, as a scene load does.
    public static void Cleanup() {
        eventTable.Clear();
    }
}
