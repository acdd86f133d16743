/*
 * A plain record of totals, averages and settings with no logic, marked Serializable so its public
 * fields can be written out and read back as one object.
 */
using System;

// What GameManager.Save writes to player.dat and Load reads back.
[Serializable]
public class PlayerData
{
    public int highScore;
    public int seedScore;
    public bool showTutorial;
    public float timePlayed;
    public float averageTime;
    public float averageScore;
    public int deaths;
    public int deathsByBirds;
    public int deathsByUfos;
    public int deathsByBeams;
    public int deathsByPottedPlants;
    public int birdsKilled;
    public bool playMusic;
}
