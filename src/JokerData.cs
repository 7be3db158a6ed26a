/*
 * ScriptableObject that gives each JokerType a background material, an icon and a colour. The
 * first lookup builds one entry per enum value: materials are taken in turn, and icons and colours
 * are drawn from a fixed-seed System.Random. The same lists and enum therefore always produce the
 * same assignment. Every getter builds the table first if needed, then searches it by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class JokerBackgroundMaterial
{
    public JokerType jokerType;
    public Material bgMaterial;
    public Sprite icon;
    public Color backgroundColor;
}

[CreateAssetMenu(fileName = "JokerData", menuName = "Data/JokerData")]
public class JokerData : ScriptableObject
{
    /// <summary>
    /// Every list needs at least one entry. An empty materials list fails the modulo, and an empty
    /// icons or colours list makes Next(0, 0) return 0, which is out of range.
    /// </summary>
    public List<Material> backgroundMaterials;
    public List<Sprite> icons;
    public List<Color> backgroundColors;
    
    private readonly List<JokerBackgroundMaterial> jokerDatas = new List<JokerBackgroundMaterial>();

    private bool isInitialized = false;
    private void MaybeInitialize()
    {
        if(isInitialized) return;

        // Icons and colours share one sequence, drawn icon then colour for each type. Adding,
        // removing or reordering JokerType values therefore shifts every later pick.
        var random = new System.Random(897239487);
        
        int current = 0;
        foreach (JokerType jokerType in Enum.GetValues(typeof(JokerType)))
        {
            // With three materials, the first four enum values get materials 0, 1, 2 and 0.
            var bgMaterial = backgroundMaterials[current++ % backgroundMaterials.Count];
            var icon = GetRandom(icons, random);
            var backgroundColor = GetRandom(backgroundColors, random);
            jokerDatas.Add(new JokerBackgroundMaterial()
            {
                jokerType = jokerType,
                bgMaterial = bgMaterial,
                icon = icon,
                backgroundColor = backgroundColor
            });
        }

        isInitialized = true;
    }

    private T GetRandom<T>(List<T> list, System.Random random)
    {
        // Next's upper bound is exclusive, so the index runs from 0 to Count - 1.
        return list[random.Next(0, list.Count)];
    }
    
    public Material GetBackgroundMaterial(JokerType jokerType)
    {
        MaybeInitialize();
        return jokerDatas.Find(x => x.jokerType == jokerType)?.bgMaterial;
    }

    public Sprite GetTopIcon(JokerType jokerType)
    {
        MaybeInitialize();
        return jokerDatas.Find(x => x.jokerType == jokerType)?.icon;
    }

    public Sprite GetBottomIcon(JokerType jokerType)
    {
        MaybeInitialize();
        // Reads the same icon field as GetTopIcon, so both positions get one sprite.
        return jokerDatas.Find(x => x.jokerType == jokerType)?.icon;
    }
    
    public Color GetColor(JokerType jokerType)
    {
        MaybeInitialize();
        // Find returns null for a missing type, so the ?. yields no colour and ?? falls back to
        // black.
        return jokerDatas.Find(x => x.jokerType == jokerType)?.backgroundColor ?? Color.black;
    }
}
