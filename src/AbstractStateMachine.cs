/*
 * A MonoBehaviour state machine whose states are values of the enum type given by GetStateType,
 * each optionally handled by an AbstractStates component listed in stateObjects. Awake maps the
 * listed ids to their handlers; StartStateMachine enters the first state, after which Update calls
 * that state's UpdateState every frame. A switch calls EndState on the old handler, then
 * StartState on the new one, and only then updates CurrentState. Handlers get a back-reference to
 * the machine and can exchange objects through its string-keyed shared dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractStateMachine : MonoBehaviour
{
	[Serializable]
	public class State
	{
		/// <summary>
		/// Read as the underlying value of the enum from GetStateType when Awake builds the handler
		/// map.
		/// </summary>
		public int stateID;
		public MonoBehaviour stateObject;
	}
	
    public State[] stateObjects;
    
    private Dictionary<string, object> sharedObjectInstanceDictionary;
    
    private Dictionary<Enum, AbstractStates> stateFunctionDictionary;
    private Action<Enum> currentUpdateStateFunction;
    
    public abstract Type GetStateType();

    public Enum CurrentState { get; private set; }
    public bool HasStarted { get; private set; }

    void Awake()
    {
        HasStarted = false;
        
        // Until started, the machine sits on the enum's zero value, so the first switch calls
        // EndState on whatever handler is mapped to 0.
        CurrentState = Enum.ToObject(GetStateType(), 0) as Enum;
        
        stateFunctionDictionary = new Dictionary<Enum, AbstractStates>();
        
        sharedObjectInstanceDictionary = new Dictionary<string, object>();
        
        for (int i = 0; i < stateObjects.Length; ++i)
        {
        	// The as cast gives null for components that are not AbstractStates, and those states
        	// are registered with no handler; only the first entry for a given id is kept.
        	AddStateFunction(Enum.ToObject(GetStateType(), stateObjects[i].stateID) as Enum, stateObjects[i].stateObject as AbstractStates);
        }

        currentUpdateStateFunction = null;
        HasStarted = false;
    }

    void Update()
    {
        // Nothing runs before StartStateMachine, and a state without a handler has no per-frame
        // call.
        if (HasStarted && currentUpdateStateFunction != null)
        {
            currentUpdateStateFunction(CurrentState);
        }
    }
    
    protected virtual void OnDestroy()
    {
    	sharedObjectInstanceDictionary.Clear();
        stateFunctionDictionary.Clear();
        currentUpdateStateFunction = null;
    }
    
    /* Start the State Machine and set it's first state.*/
    public void StartStateMachine(Enum startState)
    {
        ForceChangeState(startState);
        // HasStarted is set after the switch, so starting always runs the end and start hooks,
        // even when startState is the zero state.
        HasStarted = true;
    }

    /* Change the state of the State Machine */
    public void ChangeState(Enum state)
    {
        // Before start this always switches; after start, asking for the current state does
        // nothing.
        if (HasStarted && CurrentState.Equals(state))
        {
            return;
        }

        ForceChangeState(state);
    }
	
	public void AddStateObject(int stateID, MonoBehaviour monoScript)
	{
		// Only null or AbstractStates components are accepted; this edits the serialized array
		// only, and the handler map is built from it just once, in Awake.
		if (!(monoScript is AbstractStates) && monoScript != null)
		{
			return;
		}
		
		if (stateObjects == null)
		{
			stateObjects = new State[]{new State() {stateID = stateID, stateObject = monoScript}};
		} else {
			for (int i = 0; i < stateObjects.Length; ++i)
			{
				if (stateObjects[i].stateID.Equals(stateID))
				{
					// A duplicate id is ignored and the existing entry kept.
					return;
				}
			}

			List<State> stateList = new List<State>(stateObjects);
			stateList.Add(new State(){stateID = stateID, stateObject = monoScript});
			stateObjects = stateList.ToArray();
		}
	}
	
	public void RemoveStateObject(int stateID)
	{
		List<State> stateList = new List<State>(stateObjects);

		for (int i = 0; i < stateList.Count; ++i)
		{
			if (stateList[i].stateID == stateID)
			{
				stateList.RemoveAt(i);
				stateObjects = stateList.ToArray();	
				return;
			}
		}
	}
	
    public void AddSharedObject(string objectName, object sharedObject)
    {
    	//Check if this shared object exists first
    	if (sharedObjectInstanceDictionary.ContainsKey(objectName))
    	{
    		// An existing key keeps its first value; nothing is overwritten.
    		return;
    	}
    	
    	sharedObjectInstanceDictionary.Add(objectName, sharedObject);
    }

    public T GetSharedObject<T>(string objectName)
    {
    	if (!sharedObjectInstanceDictionary.ContainsKey(objectName))
    	{
    		return default(T);
    	}
    	
        // A missing name returns default(T); a stored value of another type throws
        // InvalidCastException at this cast.
        return (T) sharedObjectInstanceDictionary[objectName];
    }

    private void ForceChangeState(Enum state)
    {
    	//Remove the Abstract State Object
    	if (stateFunctionDictionary.ContainsKey(CurrentState) && stateFunctionDictionary[CurrentState] != null)
    	{
    		stateFunctionDictionary[CurrentState].EndState(CurrentState, state);
    	}
    	
        if (stateFunctionDictionary.ContainsKey(state) && stateFunctionDictionary[state] != null)
        {
            // CurrentState still holds the old state while StartState runs.
            stateFunctionDictionary[state].StartState(CurrentState, state);

            // The new state's UpdateState is bound once here and called by Update until the next
            // switch.
            currentUpdateStateFunction = stateFunctionDictionary[state].UpdateState;
        } else {
        	currentUpdateStateFunction = null;
        }

        CurrentState = state;
    }

    private void AddStateFunction(Enum state, AbstractStates stateFunctions)
    {
        if (stateFunctionDictionary.ContainsKey(state))
        {
            return;
        }
        
        //Assign this state machine to the state functions
        if (stateFunctions != null)
        {
            // Gives the handler its back-reference, which it needs for shared objects and further
            // state changes.
            stateFunctions.StateMachine = this;
        }
        
        stateFunctionDictionary.Add(state, stateFunctions);
    }
    

    /// <summary>
    /// Base for state handlers; every hook is empty by default, so a handler overrides only those
    /// it needs.
    /// </summary>
    public abstract class AbstractStates : MonoBehaviour
    {
        public AbstractStateMachine StateMachine { get; set; }

        public virtual void StartState(Enum oldState, Enum newState)
        {
        }

        public virtual void UpdateState(Enum state)
        {
        }

        public virtual void EndState(Enum oldState, Enum newState)
        {
        }
    }
}
