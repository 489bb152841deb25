using GameJolt.API;
using UnityEngine;

public class GameJolt_Manager : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// Guests have no CurrentUser, so their trophies are skipped and never retried later.
    /// </summary>
    public void GiveTrophy(int trophyID)
    {
        // We need to be logged into the site before trying to grant a trophy
        if (GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
        {
            // The result is only logged; nothing else depends on whether the unlock succeeded.
            Trophies.Unlock(trophyID, success =>
      {
          if (success)
          {
              Debug.Log("Success!");
          }

          else
          {
              Debug.Log("Something went wrong");
          }
      });
        }
    }
}
