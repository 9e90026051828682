/*
 * Spawns one randomly chosen prefab as a child at start. Each prefab is repeated Tokens times in a
 * flat array before the pick, so tokens A=1 and B=3 give [A, B, B, B], and zero tokens excludes a
 * prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenvarex.Helpers;
using UnityEngine;

public class InteractableElementRandomizer : MonoBehaviour
{
    [Serializable]
    private struct ElementTokensPair
    {
        public GameObject Prefab;
        public int Tokens;
    }

    [SerializeField] private ElementTokensPair[] choices;
    private List<GameObject> weightedChoices;

    private void Start()
    {
        var randomChoice = MathZenvarex.GetRandomFromArray(choices.SelectMany(choice => Enumerable.Repeat(choice.Prefab, choice.Tokens)).ToArray());
        Instantiate(randomChoice, transform, false);
    }
}
