/*
 * Event-driven state machine keyed by current state and event. The indexer registers a transition,
 * replacing any earlier one for the same state and event. TriggerEvent runs the transition for the
 * current state, which moves to the target state and then calls the registered callback. The
 * machine starts in default(State).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Terminus.Utility
{
    public class SimpleStateMachine<State, Event> 
        where State: struct, IConvertible 
        where Event: struct, IConvertible
    {
        private State _currentState;
        private Dictionary<State, Dictionary<Event, Action>> m_transitionDictionary = new Dictionary<State, Dictionary<Event, Action>>();

        public Action<State, Event> this[State from, State to, Event with]
        {
            set
            {
                if (!m_transitionDictionary.ContainsKey(from))
                {
                    m_transitionDictionary.Add(from, new Dictionary<Event, Action>());
                }

                // The state changes before the callback runs, so the callback already sees the new
                // state.
                var transition = new Action(() =>
                {
                    _currentState = to;
                    value(to, with);
                });

                if (!m_transitionDictionary[from].ContainsKey(with))
                {
                    m_transitionDictionary[from].Add(with, transition);
                }
                else
                {
                    m_transitionDictionary[from][with] = transition;
                }
            }
        }

        /// <summary>
        /// Example: after m[Idle, Run, Go] = cb, TriggerEvent(Go) in Idle sets Run, calls cb(Run,
        /// Go) and returns true. A second Go in Run returns false and logs unless silent is set.
        /// </summary>
        public bool TriggerEvent(Event e, bool silent = false)
        {
            if (m_transitionDictionary.ContainsKey(_currentState))
            {
                if (m_transitionDictionary[_currentState].ContainsKey(e))
                {
                    m_transitionDictionary[_currentState][e]();
                    return true;
                }
            }

            if (!silent)
            {
                Debug.Log("not found : " + _currentState + " => " + e);
            }
            return false;
        }
    }
}
