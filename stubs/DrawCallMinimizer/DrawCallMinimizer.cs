// Stand-in for DrawCallMinimizer (Draw Call Minimizer asset): merges the meshes under it; there are no meshes or art here, so there is nothing to merge.
using UnityEngine;

public class DrawCallMinimizer : MonoBehaviour
{
    public void Begin()
    {
    }
}
