/*
 * Lays out and recycles the segments of one road prefab along the z axis. InitRoads picks the
 * prefab by index, with Gold mode forcing the gold road. It keeps the instance in a static field
 * shared by every RoadHandler, gathers its named segment children and places them 640 apart from z
 * 0. Each time the index passed to RoadRenderHandler changes, the road end advances by one spacing
 * and that segment moves there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoadHandler : MonoBehaviour
{
    private GameObject goldRoad;
    private int lastRoadIndex;
    private int length;
    private int offset;
    private GameObject roadDark;
    private static GameObject roadObject;
    private GameObject roadPark;
    private GameObject roadPre;
    private IList<Transform> roads = new List<Transform>();

    private void Awake()
    {
        ComponentFactory.Register(this);
    }

    /// <summary>
    /// Static like roadObject, so it removes the road for every handler.
    /// </summary>
    private static void Clear()
    {
        UnityEngine.Object.Destroy(roadObject);
        roadObject = null;
    }

    public void InitRoads(int roadIndex)
    {
        // Spacing along z between segments, used for the first layout and for each advance.
        this.offset = 640;
        if (GameConfig.Modes.CurrentType == ModeType.Gold)
        {
            roadIndex = 4;
        }
        // An existing road is destroyed and rebuilt unless its name is "TO DO". In that case it is
        // kept, and its segments are looked up again.
        if ((roadObject != null) && (roadObject.name != "TO DO"))
        {
            Clear();
        }
        if (roadObject == null)
        {
            // Only indices 0 to 4 make a road. Any other index leaves roadObject null, and setting
            // the tag throws.
            switch (roadIndex)
            {
                case 0:
                    roadObject = UnityEngine.Object.Instantiate(Resource.GetGameObject("Roads_V2/ROAD1_XueShan", OrignalObjectName.Road1)) as GameObject;
                    break;

                case 1:
                    roadObject = UnityEngine.Object.Instantiate(Resource.GetGameObject("Roads_V2/ROAD2_Town", OrignalObjectName.Road2)) as GameObject;
                    break;

                case 2:
                    roadObject = UnityEngine.Object.Instantiate(Resource.GetGameObject("Roads_V2/ROAD3_Park", OrignalObjectName.Road3)) as GameObject;
                    break;

                case 3:
                    roadObject = UnityEngine.Object.Instantiate(Resource.GetGameObject("Roads_V2/ROAD4_MoRi", OrignalObjectName.Road4)) as GameObject;
                    break;

                case 4:
                    roadObject = UnityEngine.Object.Instantiate(Resource.GetGameObject("Roads_V2/ROAD5_Gold", OrignalObjectName.Road5)) as GameObject;
                    break;
            }
            roadObject.tag = GameObjectTagName.road.ToString();
        }
        this.roads.Clear();
        // Segment names must match the prefab's children, because FindChild returns null for a
        // missing one and that null is stored. The gold road has two segments and the others five.
        switch (roadIndex)
        {
            case 0:
                this.roads.Add(roadObject.transform.FindChild("a"));
                this.roads.Add(roadObject.transform.FindChild("b"));
                this.roads.Add(roadObject.transform.FindChild("c"));
                this.roads.Add(roadObject.transform.FindChild("d"));
                this.roads.Add(roadObject.transform.FindChild("e"));
                break;

            case 1:
                this.roads.Add(roadObject.transform.FindChild("ShopRoad"));
                this.roads.Add(roadObject.transform.FindChild("BridgeRoad"));
                this.roads.Add(roadObject.transform.FindChild("SuidaoRoad"));
                this.roads.Add(roadObject.transform.FindChild("WaterRoad"));
                this.roads.Add(roadObject.transform.FindChild("HouseRoad"));
                break;

            case 2:
                this.roads.Add(roadObject.transform.FindChild("Parklake"));
                this.roads.Add(roadObject.transform.FindChild("Parkprecipice"));
                this.roads.Add(roadObject.transform.FindChild("ParkTunnel"));
                this.roads.Add(roadObject.transform.FindChild("Parkice"));
                this.roads.Add(roadObject.transform.FindChild("ParkGrass"));
                break;

            case 3:
                this.roads.Add(roadObject.transform.FindChild("A"));
                this.roads.Add(roadObject.transform.FindChild("B"));
                this.roads.Add(roadObject.transform.FindChild("C"));
                this.roads.Add(roadObject.transform.FindChild("D"));
                this.roads.Add(roadObject.transform.FindChild("E"));
                break;

            case 4:
                this.roads.Add(roadObject.transform.FindChild("a"));
                this.roads.Add(roadObject.transform.FindChild("b"));
                break;
        }
        this.ResetRoads();
    }

    private void ResetRoads()
    {
        // Example: five segments go to z 0, 640, 1280, 1920 and 2560. length and lastRoadIndex
        // then restart at 0, so the first advance targets z 640.
        this.length = 0;
        this.lastRoadIndex = 0;
        for (int i = 0; i < this.roads.Count; i++)
        {
            this.length = i * this.offset;
            this.roads[i].position = new Vector3(0f, 0f, this.length);
        }
        this.length = 0;
    }

    public void RoadRenderHandler(int index)
    {
        if (index != this.lastRoadIndex)
        {
            this.length += this.offset;
            int roadToMove = 0;
            // An index equal to the segment count means segment 0. Any larger index throws.
            if (index == this.roads.Count)
            {
                roadToMove = 0;
            }
            else
            {
                roadToMove = index;
            }
            this.roads[roadToMove].position = new Vector3(0f, 0f, this.length);
            this.lastRoadIndex = index;
        }
    }
}
