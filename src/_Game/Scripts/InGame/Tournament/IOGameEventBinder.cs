/*
 * A scene component whose Awake runs no code and registers nothing.
 */
using _IxneNia.Scripts.Helpers;
using _IxneNia.Scripts.Managers;
using _Game.Scripts.Managers;
using UnityEngine;

namespace _Game.Scripts.InGame.Tournament;

public class IOGameEventBinder : MonoBehaviour
{
    private void Awake()
    {
    }
}
