/*
 * Holds an inspector-filled array of ObstacleLayer references and has no behaviour of its own.
 */
using UnityEngine;

public class AssemblyLoader : MonoBehaviour {
    public ObstacleLayer[] obLayers;
}
