/*
 * Serializable holder for a resource name and a list of interact items, each flattened into plain
 * editable fields. The wrapper constructor copies the basic fields and pulls collider centre and
 * size, move points, and camera target position and rotation out of the item's parameter list.
 * GetII builds a new InteractItem from the wrapper. It re-adds each stored parameter object that
 * is present and not default, and writes the flattened values back into it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DataOwner_InteractItem
{
    [System.Serializable]
    public class InteractItemWrapper
    {
        public GameCommon.InteractItemType type;
        public int modelId;
        public string displayName = string.Empty;
        public GameCommon.InteractItem.InteractModel mode;

        public GameCommon.IIParam_Collider collider;
        public GameCommon.IIParam_Move move;
        public GameCommon.IIParam_Camera camera;

        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;
        public Vector3 scale = Vector3.zero;

        public string simpleData = string.Empty;
        public string simpleData2 = string.Empty;
        public string simpleData3 = string.Empty;
        public List<Vector3> points = new List<Vector3>();

        public Vector3 center = new Vector3();
        public Vector3 size = new Vector3();

        public Vector3 targetPos = new Vector3();
        public Vector3 targetRot = new Vector3();

        public InteractItemWrapper(GameCommon.InteractItem ii)
        {
            type = ii.type;
            modelId = ii.modelId;
            displayName = ii.displayName;
            position = ii.position;
            rotation = ii.rotation;
            scale = ii.scale;
            mode = ii.mode;

            simpleData = ii.simpleData;
            simpleData2 = ii.simpleData2;
            simpleData3 = ii.simpleData3;

            // If the list holds several parameters of the same kind, the last one wins.
            ii.parameters.ForEach(o =>
                {
                    if (o is GameCommon.IIParam_Collider)
                    {
                        collider = o as GameCommon.IIParam_Collider;
                        center = collider.center;
                        size = collider.size;
                    }
                    if (o is GameCommon.IIParam_Move)
                    {
                        move = o as GameCommon.IIParam_Move;
                        // This assigns the same list instance, so edits to points also change the
                        // move parameter's list.
                        points = move.points;
                    }
                    if (o is GameCommon.IIParam_Camera)
                    {
                        camera = o as GameCommon.IIParam_Camera;
                        targetPos = camera.targetPos;
                        targetRot = camera.targetRot;
                    }
                });
        }

        public GameCommon.InteractItem GetII()
        {
	        GameCommon.InteractItem ii = new GameCommon.InteractItem();
	        ii.type = type;
	        ii.modelId = modelId;
	        ii.displayName = displayName;
	        ii.position = position;
	        ii.rotation = rotation;
	        ii.scale = scale;
	        ii.mode = mode;

	        ii.simpleData = simpleData;
	        ii.simpleData2 = simpleData2;
	        ii.simpleData3 = simpleData3;

            // The parameter objects are the instances captured by the constructor, so GetII
            // changes them in place. A default one is dropped even if its flattened fields were
            // edited.
            if (collider != null && (collider.IsDefault == false))
	        {
		        ii.parameters.Add(collider);
		        collider.size = size;
		        collider.center = center;
	        }

            if (move != null && (move.IsDefault == false))
	        {
		        ii.parameters.Add(move);
		        move.points = points;
	        }

            if (camera != null && (camera.IsDefault == false))
            {
                ii.parameters.Add(camera);
                camera.targetPos = targetPos;
                camera.targetRot = targetRot;
            }

	        return ii;
        }
    }


    /// <summary>
    /// Name of the resource the item list belongs to.
    /// </summary>
    public string resName = string.Empty;

    public List<InteractItemWrapper> items = new List<InteractItemWrapper>();

}
