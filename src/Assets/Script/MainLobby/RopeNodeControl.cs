/*
 * Sits on each rope bone and forwards enter, leave and let-go events to the RopeControl set by
 * SetParent.
 */
using UnityEngine;

public class RopeNodeControl : MonoBehaviour {
    public RopeControl rope;
    public	void SetParent(RopeControl go)
	{
		rope=go;
	}
	
	public void IntoRope(ScenceInteractItem item){
		rope.IntoIt(item);
	}
    public void OuttoRope()
    {
        rope.OuttoIt();
    }
	
	public void CatoffRope(){
		rope.CatoffRope();
	}
}
