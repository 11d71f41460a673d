using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions. In Unity this class is generated from the input actions asset.
/// </summary>
public class PlayerInput
{
    public PlayerActions Player { get; } = new PlayerActions();

    public void Enable()
    {
        Player.Interact.Enable();
    }

    public void Disable()
    {
        Player.Interact.Disable();
    }

    public class PlayerActions
    {
        public InputAction Interact { get; } = new InputAction("Interact", binding: "<Keyboard>/e");
    }
}
