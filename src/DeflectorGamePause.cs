/*
 * Adds no members; all pause behaviour comes from MiniGamePause.
 */
using UnityEngine;

public class DeflectorGamePause : MiniGamePause
{
    
}
