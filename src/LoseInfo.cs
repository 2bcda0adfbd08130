/*
 * Pairs a loss type with a set of texts that can be edited in the Inspector, and returns one of
 * them at random.
 */
using System;
using UnityEngine;

[Serializable]
public class LoseInfo
{
    public LoseType loseType;
    [SerializeField]
    string[] texts;

    public string GetText()
    {
        // With no texts an empty string is returned; otherwise integer Random.Range excludes the
        // upper bound, so any index from 0 to Length-1 can be picked.
        if (texts.Length > 0)
        {
            return texts[UnityEngine.Random.Range(0, texts.Length)]; 
        }
        else
        {
            return String.Empty;
        }
    }
}
