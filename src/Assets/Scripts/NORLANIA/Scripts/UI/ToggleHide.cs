using UnityEngine;
using UnityEngine.UI;

// A settings toggle: it shows its state, hiding its target while on.
public class ToggleHide : MonoBehaviour
{
    public Toggle toggle;
    public GameObject target;

    public void OnValueChanged(bool value)
    {
        toggle.isOn = value;
        target.SetActive(!value);
    }
}
