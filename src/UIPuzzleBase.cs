/*
 * Abstract puzzle base that holds a UIPuzzleBridge reference through a plain get/set property.
 */
using UnityEngine;

public abstract class UIPuzzleBase : PuzzleBase {

    private UIPuzzleBridge _bridge;
    public UIPuzzleBridge bridge
    {
        get
        {
            return _bridge;
        }
        set
        {
            this._bridge = value;
        }
    }
}
