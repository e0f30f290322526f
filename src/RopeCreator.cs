/*
 * Builds a stage's column of obstacle rings, one every 3 units downward, and removes them as the
 * player passes or breaks them. Each ring is an empty GameObject under this transform with one
 * block piece per non-empty slot. RopesAll holds the live rings top to bottom, and checkBlockIdx
 * is a cursor into it that GetCheckBlock reads and Next moves. LoadRopeData must run first, since
 * it sets the colors, stage list and spacing that the other methods reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using boltFrame;

public class RopeCreator : MonoBehaviourSingleton<RopeCreator>
{
    private int totalCylinderLength;
    [SerializeField]
    private GameObject Pillar;

    private List<GameObject> RopesAll = new List<GameObject>();
    private List<GameObject> ReCreateBlock = new List<GameObject>();
    private List<GameObject> DestroyBlock = new List<GameObject>();

    private List<StageInfo> stageList;

    private GameObject firstBlock;
    /// <summary>
    /// Vertical gap between the first two rings, 3 with LoadRopeData's spacing;
    /// CreateLastSuccessBlock adds it to put a rebuilt ring one step above the last good landing.
    /// </summary>
    private float blockDistance;
    private int lastContactBlockIdx;
    private int lastCollisionSuccessBlockIdx;
    private int lastCollisionBlockIdx;
    private Vector3 lastCollisionSuccessBlockPos;
    /// <summary>
    /// Decremented in Update when a ring leaves RopesAll, since the rings after it each move up one
    /// place.
    /// </summary>
    private int checkBlockIdx;

    private Color32 blockNormalColor;
    private Color32 blockDieColor;
    private Color32 finishColor;

    /// <summary>
    /// Each frame removes at most one ring, the first more than 1 unit above the player, and scores
    /// it; the break stops the loop after RemoveAt has shifted the list.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < RopesAll.Count; i ++)
        {
            if ( RopesAll[i].transform.position.y > GameManager.instance.PlayerPos.y + 1)
            {
                Debug.Log("Detrotyed/////////////////////////////////  " + RopesAll[i].transform.position.y + " " + GameManager.instance.PlayerPos.y);
                RopesAll[i].GetComponent<CylinderInfo>().Destroy();
                RopesAll.RemoveAt(i);
                checkBlockIdx--;

                SoundManager.instance.PlayerSND(SoundManager.EffectSoundType.blockdestroy);
                // GetProgress gives the percent of rings still standing, so this shows the percent
                // passed. With 15 of 20 left, GetProgress gives 75 and 25 is shown.
                UIManager.instance.SetStageProgress(100 - GetProgress());

                ScoreManager.instance.ScoreAdd();

                Character.instance.CheckComboEffect(ScoreManager.instance.GetComboCount);
                break;
            }
        }
    }

    public void InitRotate()
    {
       
        gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
    }

    /// <summary>
    /// Resets every cursor and destroys the previous rings before building, so reloading does not
    /// mix two stages.
    /// </summary>
    public void LoadRopeData(List<StageInfo> stage, StageManager.StageColorInfo colorInfo)
    {
        stageList = stage;
        gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        lastCollisionBlockIdx = 0;
        lastCollisionSuccessBlockIdx = 0;
        lastContactBlockIdx = 0;
        checkBlockIdx = 0;
        DestroyAll();

        float maxSize = 0f;
        blockNormalColor = colorInfo.blockNormalColor;
        blockDieColor = colorInfo.blockDieColor;
        finishColor = colorInfo.finishColor;

        Pillar.GetComponent<Renderer>().material.color = colorInfo.pillarColor;

        float yPos = 0;
        Vector3 offset = new Vector3(0, 0, 0);
        // Ring i sits at y = -3(i + 1): the first at -3, the third at -9.
        for (int i=0; i < stage.Count; i ++)
        {
            
            yPos -= 3f;
            offset.y = yPos;

            GameObject obstacle = new GameObject();
            obstacle.AddComponent<CylinderInfo>();
            obstacle.name = "Obstacle_"+i;
            obstacle.transform.parent = transform;
            obstacle.transform.position = offset;
            obstacle.transform.localRotation = Quaternion.Euler(0f, stage[i].Rotate, 0f);

            CreateBlock(stage[i], obstacle, i==stage.Count-1);
            obstacle.GetComponent<CylinderInfo>().SetIndex(i);

            obstacle.SetActive(true);

            RopesAll.Add(obstacle);
            if (i==0)
            {
                firstBlock = obstacle;
            }else if (i==1)
            {
                blockDistance = firstBlock.transform.position.y - obstacle.transform.position.y;
            }

            if (i==stage.Count-1)
            {
                maxSize = yPos * -1f;
            }

        }

       
        totalCylinderLength = stage.Count;
        Vector3 vec = Pillar.transform.localScale;
        // The pillar's z scale is ten times the last ring's depth: 20 rings end at -60, giving
        // 600.
        vec.z = maxSize * 10;
        Pillar.transform.localScale = vec;
    }

    /// <summary>
    /// Slot i is turned 30 degrees times i around the ring, so 12 slots cover 360 degrees; empty
    /// slots still advance the angle and leave a gap.
    /// </summary>
    private void CreateBlock(StageInfo stage, GameObject obstacle, bool finish)
    {
        
        float rot = 0f;
        for (int i=0; i < stage.blockInfo.Length; i ++)
        {
            if (stage.blockInfo[i].isEmpty!=true)
            {
                GameObject prefab = CylinderList.instance.GetBlock(stage.blockInfo[i].blockIndex);
                GameObject cylinder = Instantiate(prefab);
                cylinder.transform.parent = obstacle.transform;
                cylinder.transform.localPosition = Vector3.zero;
                cylinder.transform.localRotation = Quaternion.Euler(-90f, rot, 0f);
                cylinder.transform.localScale = prefab.transform.localScale;

                if (finish == false)
                {
                    for (int k = 0; k < cylinder.transform.childCount; k++)
                    {
                      

                        // The color follows the piece's own tag and goes on every child renderer;
                        // pieces with neither tag keep the prefab's color.
                        if (cylinder.gameObject.tag == "ObstacleNormal")
                        {
                            cylinder.transform.GetChild(k).GetComponent<Renderer>().material.color = blockNormalColor;
                        }
                        else if (cylinder.gameObject.tag == "ObstacleFail")
                        {
                            cylinder.transform.GetChild(k).GetComponent<Renderer>().material.color = blockDieColor;
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < cylinder.transform.childCount; k++)
                    {
                        cylinder.transform.GetChild(k).GetComponent<Renderer>().material.color = finishColor;
                    }
                }

                if(stage.blockInfo[i].move == true)
                {
                    cylinder.GetComponent<CylinderInfo>().SetMoveInfo(stage.blockInfo[i].moveMin, stage.blockInfo[i].moveMax, stage.blockInfo[i].speed);
                }
            }
            rot += 30;
        }


    }

    private void DestroyAll()
    {
        for(int i=0; i < DestroyBlock.Count; i ++)
        {
            Destroy(DestroyBlock[i]);
        }
        DestroyBlock.Clear();

        for (int i = 0; i < ReCreateBlock.Count; i++)
        {
            Destroy(ReCreateBlock[i]);
        }
        ReCreateBlock.Clear();

        for (int i=0; i < RopesAll.Count; i++)
        {
            Destroy(RopesAll[i]);
        }
        RopesAll.Clear();
    }

    /// <summary>
    /// Clamps the cursor before indexing, since Update's decrement can take it below zero and Next
    /// can take it past the end.
    /// </summary>
    public GameObject GetCheckBlock()
    {
        if (checkBlockIdx < 0)
        {
            checkBlockIdx = 0;
            Debug.Log("GetCheckBlock  " + checkBlockIdx);

        }else if (checkBlockIdx >= RopesAll.Count)
        {
            checkBlockIdx = RopesAll.Count - 1;
        }
        return RopesAll[checkBlockIdx];
    }


    public void Next()
    {
        checkBlockIdx++;
    }
    
    /// <summary>
    /// Truncated percent of rings left: 7 of 20 gives 35, 1 of 3 gives 33.
    /// </summary>
    public int GetProgress()
    {
        return (int)(((float)RopesAll.Count / totalCylinderLength)*100);
    }

    public void SuccessLanding(int idx, Vector3 pos)
    {
       
        lastContactBlockIdx = idx;
        lastCollisionSuccessBlockIdx = idx;
        lastCollisionSuccessBlockPos = pos;

    }

    /// <summary>
    /// Breaks the ring at idx only when it is at least GetComboDestroyCount rings below the last
    /// contact: with contact 4 and count 3, idx 7 breaks and becomes the contact, idx 6 does not.
    /// The collision index is recorded either way.
    /// </summary>
    public bool CheckDestroy(int idx)
    {
        bool destroy = false;
        if (lastContactBlockIdx + GameManager.instance.GetComboDestroyCount <= idx)
        {
            lastContactBlockIdx = idx;
            DestroyObastcle(idx);
            destroy = true;
        }

        lastCollisionBlockIdx = idx;
        return destroy;
    }

    /// <summary>
    /// Matches on the ring's stored block index, not its list position, since earlier removals
    /// shift positions; only the first match is removed, and nothing happens without one.
    /// </summary>
    public void DestroyObastcle(int idx)
    {
        for (int i=0; i < RopesAll.Count; i ++)
        {
            if (RopesAll[i].GetComponent<CylinderInfo>().GetBlockIdx == idx)
            {
                RopesAll[i].GetComponent<CylinderInfo>().Destroy();
                RopesAll.RemoveAt(i);
                SoundManager.instance.PlayerSND(SoundManager.EffectSoundType.blockdestroy);
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds rings from one above the last successful landing down to the last collision, puts
    /// them at the front of RopesAll and returns the top one's position. The top ring takes the
    /// index before the landing, or index 0 at y -3 when that would be negative.
    /// </summary>
    public Vector3 CreateLastSuccessBlock()
    {
        int idx = 0;
        float ypos = lastCollisionSuccessBlockPos.y;
        ypos += blockDistance;
        lastCollisionSuccessBlockIdx--;
        if (lastCollisionSuccessBlockIdx < 0) {
            ypos = -3f;
            lastCollisionSuccessBlockIdx = 0;
        }
 

        Vector3 offset = new Vector3(0, 0, 0);
        GameObject obstacle = new GameObject();
        obstacle.AddComponent<CylinderInfo>();
        obstacle.name = "Obstacle_" + lastCollisionSuccessBlockIdx;
        obstacle.transform.parent = transform;

        offset.y = ypos;
        obstacle.transform.position = offset;
        // The top ring uses the first stage entry's layout with no rotation, whatever its index.
        CreateBlock(stageList[0], obstacle, false);
        obstacle.GetComponent<CylinderInfo>().SetIndex(lastCollisionSuccessBlockIdx);
        obstacle.SetActive(true);
        // idx rises with each insert so the rebuilt rings keep top-to-bottom order.
        RopesAll.Insert(idx++, obstacle);

        // With success index 5, which becomes 4 above, and last collision 8, this rebuilds 5, 6
        // and 7, each 3 units below the one before.
        for (int i = lastCollisionSuccessBlockIdx + 1; i < lastCollisionBlockIdx; i++)
        {
            ypos -= 3f;
            offset.y = ypos;

            GameObject ob = new GameObject();
            ob.AddComponent<CylinderInfo>();
            ob.name = "Obstacle_" + i;
            ob.transform.parent = transform;
            ob.transform.position = offset;
            ob.transform.localRotation = Quaternion.Euler(0f, stageList[i].Rotate, 0f);

            CreateBlock(stageList[i],ob, false);
            ob.GetComponent<CylinderInfo>().SetIndex(i);
            ob.SetActive(true);
            RopesAll.Insert(idx++,ob);

        }

        return obstacle.transform.position;


    }



}
