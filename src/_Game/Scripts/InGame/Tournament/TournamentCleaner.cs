/*
 * Empty Awake; order 300 runs it after default-order scripts.
 */
using UnityEngine;

namespace _Game.Scripts.InGame.Tournament;

[DefaultExecutionOrder(300)]
public class TournamentCleaner : MonoBehaviour
{
    private void Awake()
    {
    }
}
