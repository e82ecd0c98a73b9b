/*
 * Holds a rotation axis, target transform, angle and a flag choosing FixedUpdate over Update;
 * those hooks, OnEnable and ReverseAxis have empty bodies.
 */
using UnityEngine;

namespace _Game.Scripts.InGame.Utils;

public class Rotator : MonoBehaviour
{
    [SerializeField] private Vector3 axis;
    [SerializeField] private Transform targetTransform;
    [SerializeField] private float rotateAngle;
    [SerializeField] private bool fixedUpdate;
    private void OnEnable()
    {
    }
    private void Update()
    {
    }
    private void FixedUpdate()
    {
    }
    public void ReverseAxis()
    {
    }
}
