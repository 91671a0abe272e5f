/*
 * Declares an empty component deriving from Singleton<GameRunTime> with no members.
 */
using UnityEngine;

public class GameRunTime : Singleton<GameRunTime>
{
   
}
