/*
 * Uses the prop automatically once for each folderPath recorded in the static list, and then
 * disables manual use.
 */
using UnityEngine;

using System.Collections.Generic;

public class autoUsePropOnAwake : clickUseProp {

    public static List<string> seriazeList = new List<string>();

    void Awake()
    {
        base.Awake();

        // Unhooks the check that would otherwise re-enable use.
        ebuClick -= USE_ENABLE_EXAM;

        if (count != 0 && !seriazeList.Contains(folderPath))
        {
            seriazeList.Add(folderPath);
            StartCoroutine(OnClick());
        }
        DisableUsage();
    }
}
