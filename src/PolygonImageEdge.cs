/*
 * Holds a serializable list of per-edge float weights for a polygon image; EdgeCount reads zero
 * when the list is unassigned.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 边权重配置类
/// </summary>
[System.Serializable]
public class PolygonImageEdge
{
    [SerializeField]
    private List<float> m_Weights;

    public int EdgeCount
    {
        get { return m_Weights == null ? 0 : m_Weights.Count; }
    }

    public List<float> Weights
    {
        get { return m_Weights; }
        set { m_Weights = value; }
    }
}
