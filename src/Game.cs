/*
 * Leaves for the lobby by loading the scene named Lobby.
 */
using UnityEngine;

public class Game
{
    public static void LoadLobby()
    {
        Application.LoadLevel("Lobby");
    }
}
