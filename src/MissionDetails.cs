/*
 * A serializable pair of a Mission track and a Bot, so Unity can store and edit them together.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionDetails  {

    public Mission track;
    public Bot bot;
}
