using UnityEngine;

/// <summary>
/// The HUD light switch: shows its on or off art.
/// </summary>
public class UILightSwitch : MonoBehaviour
{
	public GameObject lightsOnObject;
	public GameObject lightsOffObject;
	public bool lightsOn = true;

	public void setLightsOn()
	{
		SetLights(true);
	}

	public void setLightsOff()
	{
		SetLights(false);
	}

	void SetLights(bool on)
	{
		lightsOn = on;
		lightsOnObject.SetActive(on);
		lightsOffObject.SetActive(!on);
	}
}
