/*
 * Holds static player data shared across scripts: an item list, a heart rate and a health value.
 * Each time Time.time passes secOffset times count, Update adds the effort value set through
 * walkHeartBeat to heartBeat. It subtracts 3 when heartBeat is above 80 and caps the result at
 * heartBeatLimit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerState : MonoBehaviour
{
    public static List<string> inventory = new List<string>();
    public float secOffset;
    private int count;
    private static int itemNum;

    public int hp;
    private static float nowHp;
    private static float heartBeat;
    private static float heartBeatLimit;
    static float moveFactor;
    // Start is called before the first frame update
    void Start()
    {
        itemNum = 0;
        heartBeat = 80;
        heartBeatLimit = 140;
        moveFactor = 0;
        secOffset = 1;
        count = 0;

        nowHp = hp;
    }

    // Update is called once per frame
    void Update()
    {
        float delta = 0;

        Debug.Log(heartBeat);
        Debug.Log(nowHp);
        // heartbeat
        if(Time.time > secOffset * count)
        {
            // Example: walking with factor 3.3 at 100 gives 100 - 3 + 3.3 = 100.3 per tick. Idle
            // at 81 drops to 78 and then stays, since no decrease applies at or below 80.
            if (heartBeat > 80) delta -= 3; 
            if (heartBeat <= heartBeatLimit) delta += moveFactor;
            heartBeat += delta;

            count++;

            if (heartBeat > heartBeatLimit) heartBeat = heartBeatLimit;
        }
    }

    public static void AddItem(string name)
    {
        inventory.Add(name);
        itemNum++;
    }

    public static void RemoveItem(string name)
    {
        inventory.Remove(name);
        itemNum--;
    }

    public static void walkHeartBeat(float walkFactor)
    {
        moveFactor = walkFactor;
    }

    public static void hurt()
    {
        nowHp--;
        HurtEffect.Flash();
    }
}
