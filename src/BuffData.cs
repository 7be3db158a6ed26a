/*
 * Asset that holds each buff's icon and localization keys. Every lookup scans the list and returns
 * the first entry for the buff type, or null when there is none.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BuffData", menuName = "Data/BuffData")]
public class BuffData : ScriptableObject
{
    public List<BuffInfo> buffInfos = new List<BuffInfo>();

    public BuffInfo GetBuffInfo(BuffType buffType)
    {
        return buffInfos.Find(info => info.buffType == buffType);
    }
    
    public Sprite GetIcon(BuffType buffType)
    {
        return GetBuffInfo(buffType)?.icon;
    }
    
    public string GetBuffNameLocalizationKey(BuffType buffType)
    {
        // Unlike GetIcon, this expects an entry to exist for the type.
        return GetBuffInfo(buffType).nameLocalizationKey;
    }
    
    public string GetBuffDescriptionLocalizationKey(BuffType buffType)
    {
        return GetBuffInfo(buffType).descriptionLocalizationKey;
    }
}
