/*
 * Outcome of starting an expedition: success, too few cards, or too poor.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public enum ExpeditionBeginResult {
    Success,
    FailedTooFewCards,
    FailedTooPoor
}
