/*
 * What Unity generates from the game's input actions asset: the OnGround action map with its
 * actions and their keyboard and mouse bindings.
 */
using UnityEngine.InputSystem;

public class PlayerControls
{
    /// <summary>
    /// Each PlayerControls has its own OnGroundActions and InputAction instances, so enabling one
    /// set does not affect another.
    /// </summary>
    public OnGroundActions OnGround { get; } = new OnGroundActions();

    public void Enable()
    {
        OnGround.Enable();
    }

    public void Disable()
    {
        OnGround.Disable();
    }

    public class OnGroundActions
    {
        /// <summary>
        /// Movement has no binding path of its own. Its only bindings come from the 2DVector
        /// composite added in the constructor: W up, S down, A left and D right.
        /// </summary>
        public InputAction Movement { get; } = new InputAction("Movement", InputActionType.Value);
        public InputAction Look { get; } = new InputAction("Look", InputActionType.Value, "<Mouse>/delta");
        public InputAction Interact { get; } = new InputAction("Interact", InputActionType.Button, "<Keyboard>/e");
        public InputAction Drop { get; } = new InputAction("Drop", InputActionType.Button, "<Keyboard>/q");
        public InputAction Throw { get; } = new InputAction("Throw", InputActionType.Button, "<Mouse>/leftButton");
        public InputAction Sprint { get; } = new InputAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift");
        public InputAction Jump { get; } = new InputAction("Jump", InputActionType.Button, "<Keyboard>/space");
        public InputAction PauseGame { get; } = new InputAction("PauseGame", InputActionType.Button, "<Keyboard>/escape");

        public OnGroundActions()
        {
            Movement.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
        }

        /// <summary>
        /// A new array is built on each use, listing all eight actions so that Enable and Disable
        /// cover every one of them.
        /// </summary>
        InputAction[] All => new[] { Movement, Look, Interact, Drop, Throw, Sprint, Jump, PauseGame };

        public void Enable()
        {
            foreach (InputAction action in All) action.Enable();
        }

        public void Disable()
        {
            foreach (InputAction action in All) action.Disable();
        }
    }
}
