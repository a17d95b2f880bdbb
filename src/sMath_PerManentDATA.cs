/*
 * Holds persisted game state; b_BottomHalf gates the BottomHalf selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//存储永久数据
public struct sMath_PerManentDATA  {
    public bool b_BottomHalf;
}
