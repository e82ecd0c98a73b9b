// Stand-in for the LeanTween tween library: moves, rotations and scales that advance with the frames (through the DOTween stand-in).
using DG.Tweening;
using UnityEngine;

public class LTDescr
{
    private readonly Tween _tween;

    public LTDescr(Tween tween) => _tween = tween;

    public LTDescr setEase(AnimationCurve curve)
    {
        _tween.SetEase(curve);
        return this;
    }

    public LTDescr setLoopPingPong(int loops)
    {
        _tween.SetLoops(loops * 2, LoopType.Yoyo);
        return this;
    }
}

public static class LeanTween
{
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) => new LTDescr(go.transform.DOLocalMove(to, time));

    public static LTDescr rotateZ(GameObject go, float to, float time) => new LTDescr(go.transform.DOLocalRotate(new Vector3(0, 0, to), time));

    public static LTDescr scale(GameObject go, Vector3 to, float time) => new LTDescr(go.transform.DOScale(to, time));
}
