/*
 * Serializable value that pairs a block type with its hit points, both set by the two-argument
 * constructor.
 */
using UnityEngine;

[System.Serializable]
public struct BlockDataContainer {
    public BlockDataContainer (EBlockType blockType, int hp)
        : this() {
        BlockType = blockType;
        HP = hp;
    }

    public EBlockType BlockType {
        get;
        set;
    }

    public int HP {
        get;
        set;
    }
}
