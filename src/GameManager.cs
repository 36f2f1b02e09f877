/*
 * Keeps the selected character, the sound and vibration flags (1 on, 0 off), a check flag and a
 * position in one lazily created instance that survives scene loads.
 */
using UnityEngine;

public class GameManager
{
    private static GameManager instance;
    public int character = 1;
    public int sound = 1;
    public int vibration = 1;
    public bool check = false;
    public Vector3 is_old_position;

    private GameManager()
    {
        
    }

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }

            return instance;
        }
    }
}
