using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a character's slash effects by index for the attack states, and plays each index at most
/// once until ClearUsedSlashList.
/// </summary>
public class SlashFXContrainer : MonoBehaviour
{
    public List<GameObject> slashFXList;
    private List<int> usedSlashList = new List<int>();

    /// <summary>
    /// The attack states call this on every frame past the slash time, so an index already used in
    /// this step is ignored. Turning the effect off first restarts one that is still showing.
    /// </summary>
    public void PlaySlash(int slashIndex)
    {
        if (usedSlashList.Contains(slashIndex))
            return;

        usedSlashList.Add(slashIndex);
        slashFXList[slashIndex].SetActive(false);
        slashFXList[slashIndex].SetActive(true);
    }

    public void ClearUsedSlashList()
    {
        usedSlashList.Clear();
    }
}
