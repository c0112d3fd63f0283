using UnityEngine;

/// <summary>
/// Turns the keys into button states for PlayerControl: arrows walk, Z is A (jump), X is B
/// (attack) and C is C (spell).
/// </summary>
public class InputManager : MonoBehaviour
{
    // 0 means not pressed.
    public enum ButtonStates { Off, ButtonDown, ButtonPressed, ButtonUp }

    public ButtonStates ArrowLeft;
    public ButtonStates ArrowRight;
    public ButtonStates AButton;
    public ButtonStates BButton;
    public ButtonStates CButton;

    void Update()
    {
        ArrowLeft = GetState(KeyCode.LeftArrow);
        ArrowRight = GetState(KeyCode.RightArrow);
        AButton = GetState(KeyCode.Z);
        BButton = GetState(KeyCode.X);
        CButton = GetState(KeyCode.C);
    }

    /// <summary>
    /// Down on the frame the key goes down, Pressed while held, Up on the frame it is let go.
    /// </summary>
    ButtonStates GetState(KeyCode key)
    {
        if (Input.GetKeyDown(key))
        {
            return ButtonStates.ButtonDown;
        }
        if (Input.GetKeyUp(key))
        {
            return ButtonStates.ButtonUp;
        }
        if (Input.GetKey(key))
        {
            return ButtonStates.ButtonPressed;
        }
        return ButtonStates.Off;
    }
}
