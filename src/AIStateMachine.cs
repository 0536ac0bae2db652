/*
 * Keeps one state object per AiStateId in an array indexed by the enum's integer value, and
 * forwards each Update to the current state. ChangeState calls Exit on the old state, switches the
 * id, then calls Enter on the new one. An id with no registered state is skipped by the
 * null-conditional calls.
 */
using UnityEngine;

public enum AiStateId
{
    Idle,
    Chase,
    Search,
    Attack,
    Wander,
    Stunned
}

public interface AiState
{
    AiStateId GetId();
    void Enter(AiAgent agent);
    void Update(AiAgent agent);
    void Exit(AiAgent agent);
}
public class AiStateMachine
{
    public AiState[] states;
    public AiAgent agent;
    public AiStateId currentState;

    public AiStateMachine(AiAgent agent)
    {
        this.agent = agent;
        // The array length equals the enum's member count, six here, so every id from Idle (0) to
        // Stunned (5) has its own slot.
        int numStates = System.Enum.GetNames(typeof(AiStateId)).Length;
        states = new AiState[numStates];
    }
    public void RegisterState(AiState state)
    {
        int index = (int)state.GetId();
        // A second state with the same id replaces the first.
        states[index] = state;
    }
    public AiState GetState(AiStateId stateId)
    {
        int index = (int)stateId;
        return states[index];
    }
    public void Update()
    {
        GetState(currentState)?.Update(agent);
    }
    public void ChangeState(AiStateId newState)
    {
        GetState(currentState)?.Exit(agent);
        currentState = newState;
        GetState(currentState)?.Enter(agent);
    }



}
