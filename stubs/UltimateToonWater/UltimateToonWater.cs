// Stand-in for UltimateToonWater (Ultimate Toon Water asset): the water's colours; its material is art that is not here.
using UnityEngine;

public class UltimateToonWater : MonoBehaviour
{
    public Color32 waterColor;
    public Color32 waveColor;

    // Applies waterColor and waveColor to the water's material (kept in the fields; there is no material here).
    public void UpdateColor()
    {
    }
}
