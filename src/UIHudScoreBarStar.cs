using UnityEngine;

public class UIHudScoreBarStar : MonoBehaviour {

    public GameObject Hud_Star_Dim;
    public GameObject Hud_Star_Lit;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Sets the star's lit signatue.
    /// This changes wether it shows a dim or lit star
    /// </summary>
    /// <param name="lit"></param>
    public void SetLit(bool lit)
    {
        // Children are looked up by name on first use, so the star works without inspector wiring.
        if (Hud_Star_Dim == null)
        {
            Hud_Star_Dim = this.gameObject.FindChild("Hud_Star_Dim");
        }
        if (Hud_Star_Lit == null)
        {
            Hud_Star_Lit = this.gameObject.FindChild("Hud_Star_Lit");
        }
        if (Hud_Star_Dim != null)
        {
                        // Dim and lit are kept opposite so exactly one shows when both exist.
                        Hud_Star_Dim.SetActive(!lit);
        }
        if (Hud_Star_Lit != null)
        {
            Hud_Star_Lit.SetActive(lit);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
