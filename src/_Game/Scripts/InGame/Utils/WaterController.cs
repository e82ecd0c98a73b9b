/*
 * Keeps a root transform, a renderer list and a default material behind a static Instance; Awake,
 * Open, Close and ChangeMaterial have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Game.Scripts.InGame.Utils;

public class WaterController : MonoBehaviour
{
    public static WaterController Instance { get; private set; }
    [SerializeField] private Transform root;
    [SerializeField] private List<Renderer> rendererList;
    [SerializeField] private Material defaultMaterial;
    private void Awake()
    {
    }
    public void Open()
    {
    }
    public void Close()
    {
    }
    public void ChangeMaterial(Material targetMat)
    {
    }
}
