using UnityEngine;

/// <summary>
/// Sits on each ring and on each of its blocks: the ring's index, and the swing of a moving block.
/// </summary>
public class CylinderInfo : MonoBehaviour
{
    private int blockIdx;
    private bool move = false;
    private float moveMin;
    private float moveMax;
    private float moveSpeed;
    private float angle;
    private Quaternion baseRotation;

    public int GetBlockIdx
    {
        get { return blockIdx; }
    }

    /// <summary>
    /// Gives the ring and the blocks already under it the ring's index.
    /// </summary>
    public void SetIndex(int idx)
    {
        blockIdx = idx;
        for (int i = 0; i < transform.childCount; i++)
        {
            CylinderInfo block = transform.GetChild(i).GetComponent<CylinderInfo>();
            if (block != null)
            {
                block.SetIndex(idx);
            }
        }
    }

    /// <summary>
    /// Breaks the ring: it and its blocks are removed at the end of the frame.
    /// </summary>
    public void Destroy()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// The block swings about the tower's axis between min and max degrees from the rotation it has
    /// now, speed degrees a second, starting at min.
    /// </summary>
    public void SetMoveInfo(int min, int max, int speed)
    {
        move = true;
        moveMin = min;
        moveMax = max;
        moveSpeed = speed;
        angle = min;
        baseRotation = transform.localRotation;
        transform.localRotation = Quaternion.Euler(0f, angle, 0f) * baseRotation;
    }

    void Update()
    {
        if (move == false)
            return;

        angle += moveSpeed * Time.deltaTime;
        if (angle > moveMax || angle < moveMin)
        {
            angle = angle > moveMax ? moveMax : moveMin;
            moveSpeed = -moveSpeed;
        }
        transform.localRotation = Quaternion.Euler(0f, angle, 0f) * baseRotation;
    }
}
