/*
 * Holds the joystick and button state that other scripts read; Update turns the held flag into a
 * one-frame release signal, and PassInputToLayout gates both button reads and zeroes the joystick
 * while input is off.
 */
using UnityEngine;

//what the on-screen joystick and button of the BloodSport touch layout report
public class TouchInputHolder : MonoBehaviour {

    public Vector2 joystickInput;
    //the on-screen button is held down
    public bool buttonHeld;

    private bool buttonHeldLastFrame;
    private bool buttonReleased;
    private bool passInput = true;

    public bool GetButton
    {
        get { return passInput && buttonHeld; }
    }

    public bool GetButtonUp
    {
        get { return passInput && buttonReleased; }
    }

    void Update()
    {
        // True only on the Update where buttonHeld was set at the previous Update and is now
        // unset.
        buttonReleased = buttonHeldLastFrame && !buttonHeld;
        buttonHeldLastFrame = buttonHeld;
        if (!passInput)
        {
            // Cleared on every Update while input is off, so a joystick value written in between
            // is dropped at the next Update.
            joystickInput = Vector2.zero;
        }
    }

    public void PassInputToLayout(bool pass)
    {
        passInput = pass;
    }

    public void RenderLayout(bool render)
    {
        if (render)
        {
            TouchInputManager.RenderLayout(LayoutID.BloodSport);
        }
        else
        {
            TouchInputManager.HideLayout(LayoutID.BloodSport);
        }
    }
}
