/*
 * Static set of Unity helpers shared across the game: hierarchy searches, renderer-based bounds
 * and box colliders, near-clip-plane corners for the main camera, NGUI scale conversion,
 * instantiation with parent and scale, list shuffling, weighted random picks and a screenshot
 * coroutine. Most methods keep no state and answer null input with null, zero or a default value.
 * ClipPlaneAtNear is the exception: it writes into one shared ClipPlanePoints instance and returns
 * it.
 */
using GameCommon;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

public static class Helper
{
    /// <summary>
    /// Corners of the camera's near clip plane in world space, filled in by ClipPlaneAtNear.
    /// </summary>
    public class ClipPlanePoints
    {
        public Vector3 UpperLeft;
        public Vector3 UpperRight;
        public Vector3 LowerLeft;
        public Vector3 LowerRight;
    }

    /// <summary>
    /// One shared instance reused by every ClipPlaneAtNear call, so the next call overwrites an
    /// object returned earlier; copy the corners if they must be kept.
    /// </summary>
    public static ClipPlanePoints sClipPlanePoints = new ClipPlanePoints();

    /// <summary>
    /// 转化到[-360,360]
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        // Folds the angle toward range in steps of 360 before clamping; e.g. 725 becomes 365, then
        // 5, and Clamp(5, -60, 60) returns 5.
        while (angle < -360 || angle > 360)
        {
            if (angle < -360)
                angle += 360;
            if (angle > 360)
                angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Computes the near-plane corners as if the main camera stood at pos, using the camera's
    /// current orientation, field of view, aspect and near distance; with no main camera it returns
    /// the shared instance unchanged.
    /// </summary>
    public static ClipPlanePoints ClipPlaneAtNear(Vector3 pos)
    {
        if (Camera.main == null)
        {
            return sClipPlanePoints;
        }

        var transform = Camera.main.transform;
        var halfFov = (Camera.main.fieldOfView / 2) * Mathf.Deg2Rad;
        var aspect = Camera.main.aspect;
        var cameraNear = Camera.main.nearClipPlane;
        // Half extents of the near plane: with a 60° vertical field of view and near 0.3,
        // halfHeight = 0.3·tan 30° ≈ 0.173, and at aspect 16/9 halfWidth ≈ 0.308.
        var halfHeight = cameraNear * Mathf.Tan(halfFov);
        var halfWidth = halfHeight * aspect;
        // Each corner starts at pos, moves half a width sideways and half a height up or down,
        // then moves forward by the near distance.
        sClipPlanePoints.LowerRight = pos + transform.right * halfWidth;
        sClipPlanePoints.LowerRight -= transform.up * halfHeight;
        sClipPlanePoints.LowerRight += transform.forward * cameraNear;

        sClipPlanePoints.LowerLeft = pos - transform.right * halfWidth;
        sClipPlanePoints.LowerLeft -= transform.up * halfHeight;
        sClipPlanePoints.LowerLeft += transform.forward * cameraNear;

        sClipPlanePoints.UpperRight = pos + transform.right * halfWidth;
        sClipPlanePoints.UpperRight += transform.up * halfHeight;
        sClipPlanePoints.UpperRight += transform.forward * cameraNear;

        sClipPlanePoints.UpperLeft = pos - transform.right * halfWidth;
        sClipPlanePoints.UpperLeft += transform.up * halfHeight;
        sClipPlanePoints.UpperLeft += transform.forward * cameraNear;
        return sClipPlanePoints;
    }

    /// <summary>
    /// Wrapper over the Transform overload that returns the match's GameObject, or null for a null
    /// parent or no match.
    /// </summary>
    public static GameObject GetChildRecurrence(GameObject parent, string name)
    {
        if (null == parent)
        {
            return null;
        }

        Transform transform = GetChildRecurrence(parent.transform, name);
        if (null != transform)
        {
            return transform.gameObject;
        }
        return null;
    }


    public static Transform GetChildRecurrence(Transform parent, string name)
    {
        if (null == parent || string.IsNullOrEmpty(name))
        {
            return null;
        }

        // The parent itself wins if its name matches; otherwise Transform.Find checks by name, and
        // failing that the loop below searches each child's subtree in order, depth first,
        // returning the first match.
        Transform transform = (parent.name == name ? parent : parent.Find(name));
        if (null == transform)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                transform = GetChildRecurrence(parent.GetChild(i), name);
                if (null != transform)
                {
                    return transform;
                }
            }
        }
        return transform;
    }


    /// <summary>
    /// Builds one axis-aligned box enclosing the object's renderers, measured in its unrotated
    /// pose; a null object gives a unit box at the origin.
    /// </summary>
    public static Bounds GetBounds(GameObject go)
    {
        if (go == null)
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }

        var rs = go.GetComponentsInChildren<Renderer>();

        var center = Vector3.zero;
        var size = Vector3.one;

        if (rs != null && rs.Length > 0)
        {
            // The object is turned to identity while measuring, because Renderer.bounds is an
            // axis-aligned world box that would grow with rotation; the original rotation is
            // restored at the end.
            var r = go.transform.rotation;
            go.transform.rotation = Quaternion.identity;

            var index = 0;
            for (int i = 0; i < rs.Length; i++)
            {
                // Renderers that carry a particle system or sit on layer 2 are ignored; this first
                // loop only finds the first eligible renderer, to seed the min/max values.
                if (rs[i].particleSystem != null || rs[i].gameObject.layer == 2)
                {
                    continue;
                }
                center = rs[i].bounds.center;
                size = rs[i].bounds.size;

                index = i;
                break;
            }

            // If no renderer is eligible, the seed stays at centre zero and size one, and the
            // result is that unit box.
            var minX = center.x - size.x / 2;
            var maxX = center.x + size.x / 2;
            var minY = center.y - size.y / 2;
            var maxY = center.y + size.y / 2;
            var minZ = center.z - size.z / 2;
            var maxZ = center.z + size.z / 2;
            // Grows the extents with each remaining eligible renderer; e.g. boxes spanning x 0..2
            // and 1..5 merge to 0..5, giving centre 2.5 and size 5.
            for (int i = index; i < rs.Length; i++)
            {
                if (rs[i].particleSystem != null || rs[i].gameObject.layer == 2)
                {
                    continue;
                }

                center = rs[i].bounds.center;
                size = rs[i].bounds.size;

                if (center.x - size.x / 2 < minX)
                {
                    minX = center.x - size.x / 2;
                }
                if (center.x + size.x / 2 > maxX)
                {
                    maxX = center.x + size.x / 2;
                }
                if (center.y - size.y / 2 < minY)
                {
                    minY = center.y - size.y / 2;
                }
                if (center.y + size.y / 2 > maxY)
                {
                    maxY = center.y + size.y / 2;
                }
                if (center.z - size.z / 2 < minZ)
                {
                    minZ = center.z - size.z / 2;
                }
                if (center.z + size.z / 2 > maxZ)
                {
                    maxZ = center.z + size.z / 2;
                }
            }

            center = new Vector3((minX + maxX) / 2, (minY + maxY) / 2, (minZ + maxZ) / 2);
            size = new Vector3(maxX - minX, maxY - minY, maxZ - minZ);
            go.transform.rotation = r;
        }

        return new Bounds(center, size);
    }

    /// <summary>
    /// Merges the shared meshes of every MeshFilter under go, inactive ones included, into a new
    /// Mesh. toLocal is applied after each filter's local-to-world matrix, so passing a root's
    /// worldToLocalMatrix puts all vertices in that root's space. Returns null when go is null or
    /// has no filters.
    /// </summary>
    public static Mesh CombineMeshes(GameObject go, Matrix4x4 toLocal)
    {
        if (go == null)
        {
            return null;
        }

        var meshFilters = go.GetComponentsInChildren<MeshFilter>(true);
        if (meshFilters == null || meshFilters.Length < 1)
        {
            return null;
        }

        var combines = new CombineInstance[meshFilters.Length];

        for (int i = 0; i < combines.Length; i++)
        {
            combines[i].mesh = meshFilters[i].sharedMesh;
            combines[i].transform = toLocal * meshFilters[i].transform.localToWorldMatrix;
        }

        Mesh combinedMesh = new Mesh();
        combinedMesh.CombineMeshes(combines);

        return combinedMesh;
    }

    /// <summary>
    /// Fits a BoxCollider to GetBounds, reusing a BoxCollider already on go or adding one.
    /// </summary>
    public static BoxCollider AddBoxCollider(GameObject go)
    {
        if (go == null)
        {
            return null;
        }

        BoxCollider boxCollider;
        Bounds bounds = GetBounds(go);

        Vector3 center = bounds.center;
        Vector3 size = bounds.size;
        // The bounds are in world units, so the centre is moved into go's local space and the size
        // is divided by lossyScale; applying the rotation and then InverseTransformDirection
        // cancels out. Example: world size (4,2,2) with lossyScale 2 gives local size (2,1,1).
        center = go.transform.InverseTransformPoint(center);
        size = go.transform.InverseTransformDirection(go.transform.rotation * new Vector3(size.x / go.transform.lossyScale.x, size.y / go.transform.lossyScale.y, size.z / go.transform.lossyScale.z));

        boxCollider = go.collider as BoxCollider;
        if (boxCollider == null)
        {
            boxCollider = go.AddComponent<BoxCollider>();
        }

        if (boxCollider != null)
        {
            boxCollider.center = center;
            boxCollider.size = size;
        }

        return boxCollider;
    }

    /// <summary>
    /// Reparents chl under parent, then optionally resets its local position, rotation and scale so
    /// it sits exactly on the parent's pivot.
    /// </summary>
    public static void FixedTo(Transform chl, Transform parent, bool pos2Zero = true, bool rotation2Identity = true, bool scal2One = true)
    {
        chl.parent = parent;
        if (pos2Zero)
            chl.localPosition = Vector3.zero;
        if (rotation2Identity)
            chl.localRotation = Quaternion.identity;
        if (scal2One)
            chl.localScale = Vector3.one;
    }

    public static Vector3 ToScreenScale(Transform transform)
    {
        if (transform == null)
        {
            return Vector3.zero;
        }

        var uiRoot = NGUITools.FindInParents<UIRoot>(transform.gameObject);
        if (uiRoot == null)
        {
            return Vector3.zero;
        }

        return ToScreenScale(uiRoot, transform.lossyScale);
    }

    public static Vector3 ToScreenScale(Transform transform, Vector3 lossyScale)
    {
        if (transform == null)
        {
            return Vector3.zero;
        }

        var uiRoot = NGUITools.FindInParents<UIRoot>(transform.gameObject);
        if (uiRoot == null)
        {
            return Vector3.zero;
        }

        return ToScreenScale(uiRoot, lossyScale);
    }

    /// <summary>
    /// Divides a world scale by the UIRoot's world scale, giving the scale in the root's own units;
    /// e.g. lossyScale 0.005 under a root of 0.0025 gives 2. The Transform overloads look for the
    /// nearest UIRoot among the parents and return zero when there is none.
    /// </summary>
    public static Vector3 ToScreenScale(UIRoot uiRoot, Vector3 lossyScale)
    {
        if (uiRoot == null)
        {
            return Vector3.zero;
        }

        var uiScale = uiRoot.transform.lossyScale;
        return new Vector3(lossyScale.x / uiScale.x, lossyScale.y / uiScale.y, lossyScale.z / uiScale.z);
    }

    public static GameObject Instantiate(UnityEngine.Object original, Transform parent = null)
    {
        return Instantiate(original, Vector3.zero, Quaternion.identity, Vector3.zero, parent);
    }

    /// <summary>
    /// position and rotation are applied in world space at creation and applied again as local
    /// values when a parent is given; a zero scale keeps the prefab's own scale, which is why the
    /// short overload passes Vector3.zero.
    /// </summary>
    public static GameObject Instantiate(UnityEngine.Object original, Vector3 position, Quaternion rotation, Vector3 scale, Transform parent = null)
    {
        if (original == null)
        {
            return null;
        }
        var instance = UnityEngine.Object.Instantiate(original, position, rotation) as GameObject;
        if (parent != null)
        {
            instance.transform.parent = parent;
            instance.transform.localPosition = position;
            instance.transform.localRotation = rotation;
        }

        if (scale != Vector3.zero)
        {
            instance.transform.localScale = scale;
        }

        return instance;
    }

    /// <summary>
    /// With includeInactive, searches go, then each child and its subtree in order, depth first,
    /// using GetComponent, which also finds components on inactive objects; otherwise it uses
    /// Unity's own GetComponentInChildren, which skips inactive objects.
    /// </summary>
    public static T GetComponentInChildren<T>(GameObject go, bool includeInactive = true) where T : Component
    {
        if (go == null)
        {
            return null;
        }

        T ret = go.GetComponent<T>();
        if (ret == null && go.transform.childCount > 0)
        {
            if (includeInactive)
            {
                for (var i = 0; i < go.transform.childCount; i++)
                {
                    ret = go.transform.GetChild(i).GetComponent<T>();

                    if (ret != null)
                    {
                        return ret;
                    }

                    ret = GetComponentInChildren<T>(go.transform.GetChild(i).gameObject, includeInactive);
                    if (ret != null)
                    {
                        return ret;
                    }
                }
            }
            else
            {
                ret = go.GetComponentInChildren<T>();
            }
        }

        return ret;
    }

    public static bool IsBetweenTwo(Vector3 start, Vector3 end, Vector3 pos)
    {
        // Projects pos onto the line through start and end, then tests whether that point lies on
        // the segment, meaning the two distances add up to the segment length within 0.2. E.g. for
        // start (0,0,0) and end (10,0,0), pos (5,3,0) projects to (5,0,0) and 5+5=10, so true; pos
        // (12,1,0) projects to (12,0,0) and 12+2=14, so false. Sideways distance is not checked
        // here; GetProjectDis gives it.
        var online = GetOnlinePos(start, end, pos);
        var dis = Vector3.Distance(online, start) + Vector3.Distance(online, end);
        var dis2 = Vector3.Distance(start, end);
        if (Mathf.Abs(dis - dis2) < 0.2f)
            return true;
        return false;
    }

    public static Vector3 GetOnlinePos(Vector3 start, Vector3 end, Vector3 pos)
    {
        return (Vector3.Project(pos - start, end - start) + start);
    }

    public static float GetProjectDis(Vector3 start, Vector3 end, Vector3 pos)
    {
        return Vector3.Distance(GetOnlinePos(start, end, pos), pos);
    }

    /// <summary>
    /// Depth-first search that includes parent itself and returns the first transform whose name is
    /// exactly equal, or null.
    /// </summary>
    public static Transform FindChildByName(this Transform parent, string name)
    {
        if (parent.name.Equals(name))
        {
            return parent;
        }
        else
        {
            foreach (Transform child in parent)
            {
                Transform tfRet = FindChildByName(child, name);
                if (tfRet != null)
                    return tfRet;
            }
            return null;
        }
    }

    //C#扩展方法
    public static Vector3 Clone(this Vector3 v3)
    {
        return new Vector3(v3.x, v3.y, v3.z);
    }

    //将局部坐标系下的点list转换到世界坐标位置
    public static List<Vector3> ToWorldPoints(this Transform trans, List<Vector3> list)
    {
        // Always returns a new list; a null input gives an empty list.
        List<Vector3> listWorldPoints = new List<Vector3>();
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                listWorldPoints.Add(trans.TransformPoint(list[i]));
            }
        }
        return listWorldPoints;
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: as n walks down from the end, each slot swaps with a random
    /// index from 0 to n inclusive, so every ordering is equally likely.
    /// </summary>
    public static void RandomList<T>(this IList<T> list)
    {
        //随机数据
        System.Random ran = new System.Random();
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = ran.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Runs doAction on each material of every renderer under obj, inactive ones included;
    /// Renderer.materials returns per-renderer instances, so changes do not reach the shared
    /// material assets.
    /// </summary>
    public static void ForEachMaterial(this GameObject obj, Action<Material> doAction)
    {
        Renderer[] rens = obj.GetComponentsInChildren<Renderer>(true);
        foreach (var item in rens)
        {
            if (item)
            {
                foreach (var inMats in item.materials)
                {
                    if (doAction != null)
                        doAction(inMats);
                }
            }
        }
    }

    /// <summary>
    /// Sum of all the weights; zero for an empty dictionary.
    /// </summary>
    private static float CalculateWeightTotal(Dictionary<int, float> input)
    {
        var enumerator = input.Values.GetEnumerator(); ;
        float total = 0;

        while (enumerator.MoveNext())
        {
            total += enumerator.Current;
        }

        return total;
    }

    /// <summary>
    /// Gives each key the score u^(1/w), where u = random/total lies in 0..1 and w is the key's
    /// weight, and returns the key with the highest score; the top score falls on each key with
    /// probability proportional to its weight. E.g. with weights {1:1, 2:3}, key 2 wins with
    /// probability 3/4. An empty dictionary leaves the list empty, so indexing it throws.
    /// </summary>
    public static int GetRandomByWeight(Dictionary<int, float> input)
    {
        float total = CalculateWeightTotal(input);

        List<KeyValuePair<int, float>> outputList = new List<KeyValuePair<int, float>>();

        var enumerator = input.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, float> pair = enumerator.Current;

            float value = enumerator.Current.Value;
            float random = UnityEngine.Random.Range(0, total);
            float result = Mathf.Pow(random / total, 1f / value);

            outputList.Add(new KeyValuePair<int, float>(pair.Key, result));
        }

        // Sorts in descending order, so index 0 holds the highest score.
        outputList.Sort((k1, k2) =>
        {
            return k2.Value.CompareTo(k1.Value);
        });

        return outputList[0].Key;
    }

    /// <summary>
    /// Uses the same scoring as GetRandomByWeight but returns every pair sorted by score, highest
    /// first, which gives a weighted random order of all the keys.
    /// </summary>
    public static List<KeyValuePair<int, float>> GetRandomByWeightByList(Dictionary<int, float> input)
    {
        float total = CalculateWeightTotal(input);

        List<KeyValuePair<int, float>> outputList = new List<KeyValuePair<int, float>>();

        var enumerator = input.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, float> pair = enumerator.Current;

            float value = enumerator.Current.Value;
            float random = UnityEngine.Random.Range(0, total);
            float result = Mathf.Pow(random / total, 1f / value);

            outputList.Add(new KeyValuePair<int, float>(pair.Key, result));
        }

        outputList.Sort((k1, k2) =>
        {
            return k2.Value.CompareTo(k1.Value);
        });

        return outputList;
    }

    public static IEnumerator ScreenShot(string filePath = null, string fileName = null, Action<string, Texture2D> callback = null)
    {
        // Waits until this frame has finished rendering, so ReadPixels copies the completed frame
        // from the screen.
        yield return new WaitForEndOfFrame();

        Texture2D img = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        img.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        img.Apply();
        // Yields the texture as the coroutine's current value, so a caller stepping the enumerator
        // can read it before any file is written.
        yield return img;

        string fileStr = null;
        // The PNG is written only when both path and name are given, replacing any existing file;
        // otherwise the callback receives a null path along with the texture.
        if (!string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(fileName))
        {
            byte[] byt = img.EncodeToPNG();
            fileStr = filePath + "/" + fileName;
            if (System.IO.File.Exists(fileStr))
            {
                System.IO.File.Delete(fileStr);
            }
            System.IO.File.WriteAllBytes(fileStr, byt);
        }
        if (callback != null)
            callback(fileStr, img);
    }
}
