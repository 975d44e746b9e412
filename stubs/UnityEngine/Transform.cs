// Stand-in for the Unity engine: transforms (position and rotation, no scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable<Transform>
{
    internal Transform parentRef;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    protected internal Transform()
    {
    }

    public Transform parent
    {
        get => parentRef;
        set => SetParent(value, true);
    }


    public void SetParent(Transform newParent) => SetParent(newParent, true);

    public void SetParent(Transform newParent, bool worldPositionStays)
    {
        for (Transform t = newParent; t != null; t = t.parentRef)
        {
            if (ReferenceEquals(t, this))
            {
                Debug.LogError("SetParent: " + name + " would be its own ancestor");
                return;
            }
        }
        Vector3 pos = position;
        Quaternion rot = rotation;
        parentRef?.children.RemoveAll(c => ReferenceEquals(c, this));
        parentRef = newParent;
        newParent?.children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
        }
        Scene.RefreshTree(gameObject);
    }

    public Vector3 position
    {
        get => parentRef == null ? localPosition : parentRef.rotation * localPosition + parentRef.position;
        set => localPosition = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * (value - parentRef.position);
    }

    public Quaternion rotation
    {
        get => parentRef == null ? localRotation : parentRef.rotation * localRotation;
        set => localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
    }

    public Vector3 eulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value);
    }

    public Vector3 forward => rotation * Vector3.forward;

    /// <summary>Turns about the object's own axes.</summary>
    public void Rotate(float xAngle, float yAngle, float zAngle) =>
        localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

    public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

    public IEnumerator<Transform> GetEnumerator() => new List<Transform>(children).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    internal virtual void CopyTo(Transform t)
    {
        t.localPosition = localPosition;
        t.localRotation = localRotation;
    }
}

/// <summary>UI transform; the pivot is fixed at the centre.</summary>
public class RectTransform : Transform
{
    public enum Axis
    {
        Horizontal,
        Vertical
    }

    public Vector2 anchorMin;
    public Vector2 anchorMax;
    /// <summary>
    /// anchoredPosition and sizeDelta never move localPosition here, unlike Unity, where both set
    /// where the transform sits.
    /// </summary>
    public Vector2 anchoredPosition;
    public Vector2 sizeDelta;

    protected internal RectTransform()
    {
    }

    public Vector2 offsetMin
    {
        get => anchoredPosition - sizeDelta * 0.5f;
        set
        {
            Vector2 max = offsetMax;
            sizeDelta = max - value;
            anchoredPosition = value + sizeDelta * 0.5f;
        }
    }

    public Vector2 offsetMax
    {
        get => anchoredPosition + sizeDelta * 0.5f;
        set
        {
            Vector2 min = offsetMin;
            sizeDelta = value - min;
            anchoredPosition = min + sizeDelta * 0.5f;
        }
    }

    /// <summary>
    /// Sets sizeDelta straight to size and ignores the anchors. Unity subtracts the parent's size
    /// times the anchor spread, so the two agree only when anchorMin equals anchorMax on that axis.
    /// </summary>
    public void SetSizeWithCurrentAnchors(Axis axis, float size)
    {
        sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
    }

    internal override void CopyTo(Transform t)
    {
        base.CopyTo(t);
        if (t is RectTransform r)
        {
            r.anchorMin = anchorMin;
            r.anchorMax = anchorMax;
            r.anchoredPosition = anchoredPosition;
            r.sizeDelta = sizeDelta;
        }
    }
}
