/*
 * One room tile on the map-control panel. It holds the room it shows and the slot it sits in, maps
 * the room's state, door and key strings to sprite names, and plays the press highlight and slide
 * animation. UI_MapCtrl sets its fields and calls every method.
 */
using UnityEngine;

public class UI_MapCube : MonoBehaviour
{
    /// <summary>
    /// roomId indexes roomsInfo and is set once in MakeCube; roomPos is the current slot, 1 to 36,
    /// and changes with each move; state holds the string given at creation.
    /// </summary>
    public int roomId;
    public string state;
    public int roomPos;
    public UISprite sp_Room;
    public UISprite sp_DoorNorth;
    public UISprite sp_doorSouth;
    public UISprite sp_doorEast;
    public UISprite sp_doorWest;
    public UISprite sp_key;
    public UISprite spClick;

    public TweenPosition tweenPosition;


	 
    /// <summary>
    /// Shows the press highlight at full alpha; ClickRelease replays its alpha tween from the
    /// start.
    /// </summary>
    public void ClickDown()
    {
        spClick.alpha = 1f;
    }

    public void ClickRelease()
    {
        spClick.GetComponent<TweenAlpha>().ResetToBeginning();
        spClick.GetComponent<TweenAlpha>().Play(true);
    }

    /// <summary>
    /// Tweens only x and y, from wherever the tile is now to the target slot's position, so a move
    /// begun mid-slide starts from the tile's current spot.
    /// </summary>
    public void MoveAnimation(Vector2 targetPos)
    {
        SoundManager.Instance.Sfx_ControlCube();

        tweenPosition.from.x = this.transform.localPosition.x;
        tweenPosition.to.x = targetPos.x;
        tweenPosition.from.y = this.transform.localPosition.y;
        tweenPosition.to.y = targetPos.y;
        tweenPosition.ResetToBeginning();
        tweenPosition.Play(true);
    }

   

    /// <summary>
    /// A "wall" gets the wall sprite and a disabled BoxCollider, which keeps UI_MapCtrl's raycast
    /// from picking it. It then returns before doors and key are touched. Any other state first
    /// resets room, doors and key to their empty sprites, so a string matching no case keeps those.
    /// "start" draws as a normal room.
    /// </summary>
    public void SetMyCube(string state, string north, string south, string east, string west, string key)
    {
        if (state == "wall")
        {
            sp_Room.spriteName = "sp_mapCube_wall";
            gameObject.GetComponent<BoxCollider>().enabled = false;
            return;
        }
        else
        {
            sp_Room.spriteName = "sp_mapCube_empty";
            sp_DoorNorth.spriteName = "sp_mapDoor_none";
            sp_doorSouth.spriteName = "sp_mapDoor_none";
            sp_doorEast.spriteName = "sp_mapDoor_none";
            sp_doorWest.spriteName = "sp_mapDoor_none";
            sp_key.spriteName = "sp_keyNone";

        }

        // --------- state ----------
        switch (state)
        {
            case "empty":
                sp_Room.spriteName = "sp_mapCube_empty";
                break;
            case "nomal":
                sp_Room.spriteName = "sp_mapCube_nomal";
                break;
            case "start":
                sp_Room.spriteName = "sp_mapCube_nomal";
                break;
            case "fix":
                sp_Room.spriteName = "sp_mapCube_fix";
                break;
            case "control":
                sp_Room.spriteName = "sp_mapCube_control";
                break;
            case "warp":
                sp_Room.spriteName = "sp_mapCube_warp";
                break;
            case "clear":
                sp_Room.spriteName = "sp_mapCube_clear";
                break;
        }

        // ----------- door ----------
        switch (north)
        {
            // All four door switches read the same seven strings; "empty" and unknown values both
            // show no door.
            case "open":
                sp_DoorNorth.spriteName = "sp_mapDoor_open";
                break;
            case "empty":
                sp_DoorNorth.spriteName = "sp_mapDoor_none";
                break;
            case "lockRed":
                sp_DoorNorth.spriteName = "sp_mapDoor_lockRed";
                break;
            case "lockBlue":
                sp_DoorNorth.spriteName = "sp_mapDoor_lockBlue";
                break;
            case "lockGreen":
                sp_DoorNorth.spriteName = "sp_mapDoor_lockGreen";
                break;
            case "lockYellow":
                sp_DoorNorth.spriteName = "sp_mapDoor_lockYellow";
                break;
            case "lockPurple":
                sp_DoorNorth.spriteName = "sp_mapDoor_lockPurple";
                break;
        }

        switch (south)
        {
            case "open":
                sp_doorSouth.spriteName = "sp_mapDoor_open";
                break;
            case "empty":
                sp_doorSouth.spriteName = "sp_mapDoor_none";
                break;
            case "lockRed":
                sp_doorSouth.spriteName = "sp_mapDoor_lockRed";
                break;
            case "lockBlue":
                sp_doorSouth.spriteName = "sp_mapDoor_lockBlue";
                break;
            case "lockGreen":
                sp_doorSouth.spriteName = "sp_mapDoor_lockGreen";
                break;
            case "lockYellow":
                sp_doorSouth.spriteName = "sp_mapDoor_lockYellow";
                break;
            case "lockPurple":
                sp_doorSouth.spriteName = "sp_mapDoor_lockPurple";
                break;
        }

        switch (east)
        {
            case "open":
                sp_doorEast.spriteName = "sp_mapDoor_open";
                break;
            case "empty":
                sp_doorEast.spriteName = "sp_mapDoor_none";
                break;
            case "lockRed":
                sp_doorEast.spriteName = "sp_mapDoor_lockRed";
                break;
            case "lockBlue":
                sp_doorEast.spriteName = "sp_mapDoor_lockBlue";
                break;
            case "lockGreen":
                sp_doorEast.spriteName = "sp_mapDoor_lockGreen";
                break;
            case "lockYellow":
                sp_doorEast.spriteName = "sp_mapDoor_lockYellow";
                break;
            case "lockPurple":
                sp_doorEast.spriteName = "sp_mapDoor_lockPurple";
                break;
        }

        switch (west)
        {
            case "open":
                sp_doorWest.spriteName = "sp_mapDoor_open";
                break;
            case "empty":
                sp_doorWest.spriteName = "sp_mapDoor_none";
                break;
            case "lockRed":
                sp_doorWest.spriteName = "sp_mapDoor_lockRed";
                break;
            case "lockBlue":
                sp_doorWest.spriteName = "sp_mapDoor_lockBlue";
                break;
            case "lockGreen":
                sp_doorWest.spriteName = "sp_mapDoor_lockGreen";
                break;
            case "lockYellow":
                sp_doorWest.spriteName = "sp_mapDoor_lockYellow";
                break;
            case "lockPurple":
                sp_doorWest.spriteName = "sp_mapDoor_lockPurple";
                break;

        }



        //--------- key --------
        switch (key)
        {
            // "none" and unknown key strings both leave the empty key sprite.
            case "none":
                sp_key.spriteName = "sp_keyNone";
                break;
            case "red":
                sp_key.spriteName = "sp_keyRed";
                break;
            case "blue":
                sp_key.spriteName = "sp_keyBlue";
                break;
            case "green":
                sp_key.spriteName = "sp_keyGreen";
                break;
            case "yellow":
                sp_key.spriteName = "sp_keyYellow";
                break;
            case "purple":
                sp_key.spriteName = "sp_keyPurple";
                break;
        }
    }
}
