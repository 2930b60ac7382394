/*
 * Stores a list of sorting layer names and a selected one; it has no behavior of its own.
 */
using UnityEngine;

public class MeshRendererSortingLayer : MonoBehaviour
{
    [SerializeField]
    public string[] sortingLayerNamess;

    [SerializeField]
    public string currentSortingLayer = string.Empty;
}
