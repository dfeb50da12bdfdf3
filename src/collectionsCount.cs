using UnityEngine;

public class collectionsCount : MonoBehaviour
{

    /// <summary>
    /// Empty singleton holder that is never assigned.
    /// </summary>
    public static collectionsCount instance;
    void Awake()
    {
    }

    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

}
