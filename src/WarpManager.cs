/*
 * Keeps every registered warp in _List with a cooldown at the same index in _ListInterval, so the
 * two lists must stay the same length. GetPair finds the other warp that shares a No. GetInterval
 * hands out a delay that grows by IntervalSec on each call, while Update decays it back toward 0.
 */
using UnityEngine;

public class WarpManager : Singleton<WarpManager>
{
    private System.Collections.Generic.List<GimmickWarp> _List = new System.Collections.Generic.List<GimmickWarp>();
    private System.Collections.Generic.List<float> _ListInterval = new System.Collections.Generic.List<float>();

    const float IntervalSec = 0.1f; // 接触してからワープまでの時間

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < _ListInterval.Count; ++i) {

            if (_ListInterval[i] > 0) {
                // Mathf.Max clamps the countdown at 0, so it never goes negative.
                _ListInterval[i] = Mathf.Max(_ListInterval[i] - Time.deltaTime, 0);
            }

        }
    }

    /// <summary>
    /// ワープポイント登録
    /// </summary>
    /// <param name="warp"></param>
    public void Add(GimmickWarp warp)
    {
        _List.Add(warp);
        _ListInterval.Add(0);
    }

    /// <summary>
    /// もう一方のホールを返す
    /// </summary>
    /// <returns>The pair.</returns>
    /// <param name="org">Org.</param>
    public GimmickWarp GetPair(GimmickWarp org)
    {
        foreach (var warp in _List) {
            if (warp != org) {
                // With more than two warps sharing a No, the first other one in registration order
                // wins.
                if (warp.No == org.No) {
                    return warp;
                }
            }
        }
        // An unpaired warp gets itself back.
        return org;
    }

    /// <summary>
    /// ワープ開始までの時間
    /// </summary>
    /// <returns>The interval.</returns>
    /// <param name="warp">Warp.</param>
    public float GetInterval(GimmickWarp warp)
    {
        float ret = 0;
        int idx = -1;
        for (int i = 0; i < _List.Count; ++i) {
            if (_List[i] == warp) {
                idx = i;
                break;
            }
        }

        if (idx >= 0 && idx < _ListInterval.Count) {
            ret = _ListInterval[idx];
            // Two calls in the same frame return 0 and then 0.1. After about 0.1 s of frames the
            // value is 0 again. An unregistered warp gets 0 and changes nothing.
            _ListInterval[idx] += IntervalSec;
        }
        return ret;
    }
}
