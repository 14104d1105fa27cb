/*
 * Runs the map-control panel, where room cubes are dragged around a 6x6 grid like a sliding
 * puzzle. Start waits for PlayData, then MakeCube builds one UI_MapCube per occupied slot. Update,
 * active only in MapControl mode, turns a press on a cube plus a drag past 30 pixels into one
 * step. SearchMoveAround then moves the cube into an adjacent empty slot by rewriting data.roomPos
 * and animating it. UI_Manager.MapControl calls RefleshCube on opening, and Btn_CloseMapControl
 * passes the new layout back to the minimap.
 */
using UnityEngine;
using System.Collections;

public class UI_MapCtrl : MonoBehaviour
{

    public PlayData data;
    public UI_Manager uiManager;
    public GameObject mapControl;
    public GameObject prefabMapCube;
    public GameObject prefabMapPlayer;
    public Camera guiCamera;
    public Transform playMapParent;
    /// <summary>
    /// Indexed by the slot each cube was created in; a cube keeps its index after moving, and its
    /// current slot is UI_MapCube.roomPos.
    /// </summary>
    private GameObject[] cubes = new GameObject[37];

    private GameObject player;

    /// <summary>
    /// Drag state carried between frames of Update: the pressed cube, whether a drag is live, and
    /// the press point in screen pixels.
    /// </summary>
    private GameObject selectCube;
    private bool isSelectMapCube;
    private float clickPosX;
    private float clickPosY;

    private bool isMoveNorth;
    private bool isMoveSouth;
    private bool isMoveEast;
    private bool isMoveWest;


    /// <summary>
    /// Slots 1 to 36 row by row, 80 units apart, from (-200,200) at top left to (200,-200); y falls
    /// as the index grows, so slot n-6 sits directly above slot n. Entry 0 is not a slot.
    /// </summary>
    private Vector2[] mapPos = new Vector2[]{ 
                                                    new Vector2(0f,0f), 
                                                    new Vector2(-200f,200f),
                                                    new Vector2(-120f,200f),
                                                    new Vector2(-40f,200f),
                                                    new Vector2(40f,200f),
                                                    new Vector2(120f,200f),
                                                    new Vector2(200f,200f),

                                                    new Vector2(-200f,120f),
                                                    new Vector2(-120f,120f),
                                                    new Vector2(-40f,120f),
                                                    new Vector2(40f,120f),
                                                    new Vector2(120f,120f),
                                                    new Vector2(200f,120f),

                                                    new Vector2(-200f,40f),
                                                    new Vector2(-120f,40f),
                                                    new Vector2(-40f,40f),
                                                    new Vector2(40f,40f),
                                                    new Vector2(120f,40f),
                                                    new Vector2(200f,40f),

                                                    new Vector2(-200f,-40f),
                                                    new Vector2(-120f,-40f),
                                                    new Vector2(-40f,-40f),
                                                    new Vector2(40f,-40f),
                                                    new Vector2(120f,-40f),
                                                    new Vector2(200f,-40f),

                                                    new Vector2(-200f,-120f),
                                                    new Vector2(-120f,-120f),
                                                    new Vector2(-40f,-120f),
                                                    new Vector2(40f,-120f),
                                                    new Vector2(120f,-120f),
                                                    new Vector2(200f,-120f),

                                                    new Vector2(-200f,-200f),
                                                    new Vector2(-120f,-200f),
                                                    new Vector2(-40f,-200f),
                                                    new Vector2(40f,-200f),
                                                    new Vector2(120f,-200f),
                                                    new Vector2(200f,-200f)
                                                    
        };

    /// <summary>
    /// Waits for PlayData to finish loading, since MakeCube reads roomPos and roomsInfo.
    /// </summary>
    IEnumerator Start()
    {
        while (data.isLoading)
        {
            yield return null;
        }

        MakeCube();
    }

    /// <summary>
    /// Skips slots holding 0 and sets both roomId and roomPos to the slot index i, with the state
    /// and the door and key strings from roomsInfo[i,1..6]. The state field is assigned only here,
    /// and SearchMoveAround checks it. The player marker is created last and positioned by
    /// RefleshCube.
    /// </summary>
    void MakeCube()
    {
        for (int i = 1; i < data.roomPos.Length; i++)
        {
            if (data.roomPos[i] == 0)
                continue;

            cubes[i] = Instantiate(prefabMapCube) as GameObject;
            cubes[i].transform.parent = playMapParent;
            cubes[i].transform.localScale = Vector2.one;
            cubes[i].transform.localPosition = mapPos[i];
            cubes[i].name = "Room ID " + i;

            cubes[i].GetComponent<UI_MapCube>().roomId = i;
            cubes[i].GetComponent<UI_MapCube>().roomPos = i;
            cubes[i].GetComponent<UI_MapCube>().state = data.roomsInfo[i, 1];

            cubes[i].GetComponent<UI_MapCube>().SetMyCube(data.roomsInfo[i, 1], data.roomsInfo[i, 2], data.roomsInfo[i, 3], data.roomsInfo[i, 4], data.roomsInfo[i, 5], data.roomsInfo[i, 6]);
        }

        player = Instantiate(prefabMapPlayer) as GameObject;
        player.transform.parent = playMapParent;
        player.transform.localScale = Vector2.one;
    }

    /// <summary>
    /// Reapplies roomsInfo by each cube's roomId, so sprites show changes made since the last
    /// opening. The marker takes the cube's world position, so it follows the cube to whatever slot
    /// it now occupies.
    /// </summary>
    public void RefleshCube()
    {
        for (int i = 0; i < cubes.Length; i++)
        {
            if (cubes[i] != null)
            {
                int roomId = cubes[i].GetComponent<UI_MapCube>().roomId;
                cubes[i].GetComponent<UI_MapCube>().SetMyCube(data.roomsInfo[roomId, 1], data.roomsInfo[roomId, 2], data.roomsInfo[roomId, 3], data.roomsInfo[roomId, 4], data.roomsInfo[roomId, 5], data.roomsInfo[roomId, 6]);

                // Moves the player marker onto the cube of the room the player is in.
                if (cubes[i].GetComponent<UI_MapCube>().roomId == data.playerRoomId)
                {
                    player.transform.position = cubes[i].transform.position;
                }
            }                       
        }
    }

    void Update()
    {
        // 맵컨트롤 아닐때는 return;
        if (PlayManager.Instance.mode != PlayManager.Mode.MapControl)
            return;

        // 맵큐브 조작
        if (Input.GetMouseButtonDown(0))
        {
            // Casts up to 5 units from the GUI camera and accepts only colliders tagged "MapCube";
            // walls have their BoxCollider disabled in SetMyCube, so they cannot be picked.
            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);

            Debug.DrawRay(ray.origin, ray.direction * 5, Color.green);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 5))
            {
                if (hit.collider.tag == "MapCube")
                {
                    clickPosX = Input.mousePosition.x;
                    clickPosY = Input.mousePosition.y;
                    selectCube = hit.collider.gameObject;
                    selectCube.GetComponent<UI_MapCube>().ClickDown();
                    isSelectMapCube = true;
                }
            }
        }

        // Release is handled before the drag test, so lifting the button in the frame a threshold
        // is crossed moves nothing.
        if (Input.GetMouseButtonUp(0))
        {
            if (isSelectMapCube)
            {
                isSelectMapCube = false;
                selectCube.GetComponent<UI_MapCube>().ClickRelease();
                selectCube = null;
            }                        
        }



        // Vertical drags are tested first: pressed at (100,100) and now at (140,145), y passes
        // 130, so the move is "up" even though x also passed 130. Each branch ends the selection,
        // so one press moves a cube at most one slot. Input.mousePosition y grows upward, matching
        // "up" as slot - 6.
        if (isSelectMapCube)
        {
            if (Input.mousePosition.y > clickPosY + 30f)
            {
                SearchMoveAround("up");
                isSelectMapCube = false;
                selectCube.GetComponent<UI_MapCube>().ClickRelease();
                selectCube = null;
            }
            else if (Input.mousePosition.y < clickPosY - 30f)
            {
                SearchMoveAround("down");                
                isSelectMapCube = false;
                selectCube.GetComponent<UI_MapCube>().ClickRelease();
                selectCube = null;
            }
            else if (Input.mousePosition.x > clickPosX + 30f)
            {
                SearchMoveAround("right");                
                isSelectMapCube = false;
                selectCube.GetComponent<UI_MapCube>().ClickRelease();
                selectCube = null;
            }
            else if (Input.mousePosition.x < clickPosX - 30f)
            {
                SearchMoveAround("left");                
                isSelectMapCube = false;
                selectCube.GetComponent<UI_MapCube>().ClickRelease();
                selectCube = null;
            }
        }
    
    }

    void SearchMoveAround(string direction)
    {
       // 조작가능한 큐브인지 검사
        UI_MapCube tempCube = selectCube.GetComponent<UI_MapCube>();
        
        // Cubes whose creation state is "fix", "control" or "clear" never move.
        if (tempCube.state == "fix" || tempCube.state == "control" || tempCube.state == "clear")
            return;

        // Each direction rejects its grid edge, then moves only into a neighbour holding 0. The
        // old slot becomes 0, the new one gets roomId, and roomPos is updated. For example, slot
        // 14 dragged up with slot 8 empty lands at mapPos[8] = (-120,120). An occupied neighbour
        // changes nothing.
        int myPos = tempCube.roomPos;

        switch (direction)
        {

            case "up":
                {
                    //-------------------검색 위쪽 --------------------

                    // 예외 : 윗줄!!
                    if (myPos <= 6)
                        break;


                    // 목적지에 아무것도 없나?
                    if (data.roomPos[myPos - 6] == 0)
                    {
                        int temp = myPos;
                        myPos = myPos - 6;

                        tempCube.roomPos = myPos;
                        data.roomPos[temp] = 0;
                        data.roomPos[myPos] = tempCube.roomId;

                        tempCube.MoveAnimation(mapPos[myPos]);

                    }

                }


                break;

            case "down":
                {
                    //-------------------검색 아래쪽 --------------------
                    // 예외 : 아래줄
                    if (myPos > 30)
                        break;


                    if (data.roomPos[myPos + 6] == 0)
                    {
                        int temp = myPos;
                        myPos = myPos + 6;

                        tempCube.roomPos = myPos;
                        data.roomPos[temp] = 0;
                        data.roomPos[myPos] = tempCube.roomId;

                        tempCube.MoveAnimation(mapPos[myPos]);

                    }

                }
                break;

            case "right":
                {
                    //-------------------검색 오른쪽 --------------------
                    // 예외 : 오른쪽면
                    if (myPos == 6 || myPos == 12 || myPos == 18 || myPos == 24 || myPos == 30 || myPos == 36)
                        break;

                    if (data.roomPos[myPos + 1] == 0)
                    {
                        int temp = myPos;
                        myPos = myPos + 1;

                        tempCube.roomPos = myPos;
                        data.roomPos[temp] = 0;
                        data.roomPos[myPos] = tempCube.roomId;

                        tempCube.MoveAnimation(mapPos[myPos]);

                    }

                }
                break;

            case "left":
                {
                    //-------------------검색 왼쪽 --------------------
                    // 예외 : 왼쪽면
                    if (myPos == 1 || myPos == 7  || myPos == 13 || myPos == 19 || myPos == 25 || myPos == 31)
                        break;

                    if (data.roomPos[myPos - 1] == 0)
                    {
                        int temp = myPos;
                        myPos = myPos - 1;

                        tempCube.roomPos = myPos;
                        data.roomPos[temp] = 0;
                        data.roomPos[myPos] = tempCube.roomId;

                        tempCube.MoveAnimation(mapPos[myPos]);

                    }

                }
                
                break;

        }
        
    }

    /// <summary>
    /// Returns to search mode and lets PlayData refresh the doors. It then rebuilds the minimap
    /// from the new data.roomPos and moves its player marker before hiding the panel.
    /// </summary>
    public void Btn_CloseMapControl()
    {
        SoundManager.Instance.Sfx_BtnNomal();
        PlayManager.Instance.mode = PlayManager.Mode.Seach;
        data.RefleshMyRoom_Door();

        uiManager.SetPostionNavigationCube();
        uiManager.MovePlayerPosition();

        mapControl.SetActive(false);
    }

}
