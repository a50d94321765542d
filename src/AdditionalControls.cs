/*
 * Turns two child on-screen buttons into a virtual input axis named axisName. On enable it finds
 * the forward and backward ControlsButton children, replaces any axis already registered under
 * that name, shows only the buttons that controlsToUse allows, and subscribes to their pointer
 * events. Pressing or entering a button sets the axis to 1 or -1. Releasing or leaving sets a
 * value that depends on which button it was and whether the other one is active. Each frame the
 * axis is read back into axisValue, and on disable the axis is unregistered.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class AdditionalControls : MonoBehaviour
{
    public enum ControlsOption
	{
		Both,
		OnlyForward,
		OnlyBackward,
	}
    public string axisName = "Forward";
    ControlsButton forwardButton;
    ControlsButton backwardButton;

    public ControlsOption controlsToUse;

    public float axisValue;
	bool m_UseForward;
	bool m_UseBackward;
    CrossPlatformInputManager.VirtualAxis m_ForwardVirtualAxis;

    void OnEnable()
	{
		var buttons = this.GetComponentsInChildren<ControlsButton>();
		// First throws if no child button matches, so both a forward and a backward ControlsButton
		// must be found among the children.
		forwardButton = buttons.First(o => o.forward);
		backwardButton = buttons.First(o => !o.forward);
		CreateVirtualAxis();
	}

	void UpdateVirtualAxis(float value)
	{
		CrossPlatformInputManager.SetAxis(
			m_ForwardVirtualAxis.name, value);
	}

	void CreateVirtualAxis()
	{
        // Both sets both flags, while OnlyForward sets only m_UseForward, which leaves the
        // backward button hidden and unsubscribed.
        m_UseForward = controlsToUse == ControlsOption.Both || controlsToUse == ControlsOption.OnlyForward;
        m_UseBackward = controlsToUse == ControlsOption.Both || controlsToUse == ControlsOption.OnlyBackward;
        // Unregistering by name first keeps the new axis from clashing with one of the same name.
        if (CrossPlatformInputManager.AxisExists(axisName))
			CrossPlatformInputManager.UnRegisterVirtualAxis(axisName);

		if (m_ForwardVirtualAxis != null)
			m_ForwardVirtualAxis.Remove();
		m_ForwardVirtualAxis = new CrossPlatformInputManager.VirtualAxis(axisName, true);
		CrossPlatformInputManager.RegisterVirtualAxis(m_ForwardVirtualAxis);

		forwardButton.gameObject.SetActive(m_UseForward);
		backwardButton.gameObject.SetActive(m_UseBackward);

		if (m_UseForward)
		{
			forwardButton.PointerDown += CheckButton;
			forwardButton.PointerEnter += CheckButton;
			forwardButton.PointerExit += UncheckButton;
			forwardButton.PointerUp += UncheckButton;
		}
		if (m_UseBackward)
		{
			backwardButton.PointerDown += CheckButton;
			backwardButton.PointerEnter += CheckButton;
			backwardButton.PointerExit += UncheckButton;
			backwardButton.PointerUp += UncheckButton;
		}
	}

	void OnDisable()
	{
		m_ForwardVirtualAxis.Remove();
        CrossPlatformInputManager.UnRegisterVirtualAxis(axisName);
        m_ForwardVirtualAxis = null;
    }

	void UncheckButton (PointerEventData data, ControlsButton button)
	{
		var anotherButton = button.forward && backwardButton.active;
        var anotherButtonBack = !button.forward && forwardButton.active;
        if (anotherButton || anotherButtonBack)
        {
            UpdateVirtualAxis(!button.forward ? 0 : -1);
        }
        else
        {
            UpdateVirtualAxis(0);
        }
	}

	void CheckButton (PointerEventData data, ControlsButton button)
	{
        // A forward button gives 1 and a backward button gives -1.
        UpdateVirtualAxis(!button.forward ? -1 : 1);
    }

	void Update()
	{
        // Reading through the manager means axisValue reflects whatever currently drives this
        // axis, not only the buttons.
        axisValue = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(axisName);
	}
}
