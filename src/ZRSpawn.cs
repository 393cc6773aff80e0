/*
 * Spawns enemy bots from a list of waves after the game controller raises its load event. On load
 * the spawner copies the controller's player mode and starts SpawnRoutine. In multiplayer that
 * routine waits for the stage controller and carries on only on the Photon master client. Each
 * wave waits its timer, may skip a spawn when the tracked player vehicle is too close or the
 * previous bot is still alive, then spawns a bot locally or as a Photon scene object and
 * decrements the wave count. The player vehicle is tracked through the controller's vehicle-choose
 * event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZRSpawn : MonoBehaviour
{
    public ZRPlayerMode playerMode = ZRPlayerMode.Single; 
    public List<ZRWave> waves = new List<ZRWave>(); 

    private int wave;
    private ZRVehicle current;

    private void Start()
    {
        Subscribe(); 
    }

    private void OnLoad()
    {
        // With no waves there is nothing to spawn, and the coroutine is never started.
        if(waves.Count == 0)
        {
            return;
        }
        
        playerMode = ZRGameController.instance.playerMode;  
        StartCoroutine(SpawnRoutine());
    }

    private void Subscribe()
    {
        ZRGameController.OnLoadEvent += OnLoad;
        ZRGameController.OnVehicleChooseEvent += OnVehicleChooseReaction;
    }

    private void UnSubscribe()
    {
        ZRGameController.OnLoadEvent -= OnLoad;
        ZRGameController.OnVehicleChooseEvent -= OnVehicleChooseReaction;
    }

    private void OnDisable()
    {
        UnSubscribe();
    }

    private void OnDestroy()
    {
        UnSubscribe();
    }

    private void OnVehicleChooseReaction(ZRVehicle vehicle)
    {
        current = vehicle;
    }

    private IEnumerator SpawnRoutine()
    {      
        // In multiplayer this polls every 0.5 s until the stage controller exists, and only the
        // master client goes on spawning.
        if (playerMode == ZRPlayerMode.Multiplayer)
        {
            while (ZRStageController.instance == null)
            {
                yield return new WaitForSeconds(0.5f);
                if (playerMode == ZRPlayerMode.Single)
                {
                    break;
                }
            }
            if (playerMode == ZRPlayerMode.Multiplayer && !PhotonNetwork.isMasterClient)
            {
                yield break;
            }
        }       
        // A random 0–3 s delay before the first wave.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 3f));
        
        ZRVehicle veh = null; 
        // A skipped spawn still waits the full wave timer again, so a blocked wave retries once
        // every timer seconds.
        while (wave < waves.Count)
        {
            ZRWave currentWave = waves[wave];
            yield return new WaitForSeconds(currentWave.timer);
            // A checkDistance of 0 or less disables this check; with the default of 30, a player
            // 20 units from the spawner blocks the spawn.
            if ((currentWave.checkDistance > 0f) && (current != null) && (Vector3.Distance(transform.position, current.transform.position) < currentWave.checkDistance))
            {
                continue;
            }
            // With waitForDeath set, the next spawn waits until the last bot this spawner made is
            // destroyed.
            if (currentWave.waitForDeath && (veh != null) && !veh.destroyed)
            {
                continue;
            }
            
            veh = Spawn(currentWave);
            veh.SetTeam(999);
            currentWave.count.current--;
            if (currentWave.count < 0)
            {
                wave++;
            }
        }
    }

    /// <summary>
    /// Uses a random point from the wave's list, or the spawner's own transform when the list is
    /// empty. Single mode instantiates a prefab loaded from Resources under "EnemiesSingle/".
    /// Multiplayer creates a Photon scene object from "Enemies/", which belongs to the room rather
    /// than the creating client.
    /// </summary>
    private ZRVehicle Spawn(ZRWave currentWave)
    {
        GameObject spawned = null;

        Transform selectedPoint = transform;
        if (currentWave.points.Count > 0)
        {
            selectedPoint = currentWave.points.RandomIndex();
        }
  
        switch (playerMode)
        {
            case ZRPlayerMode.Single: spawned = (GameObject)Instantiate(Resources.Load("EnemiesSingle/" + currentWave.bot), selectedPoint.position, selectedPoint.rotation); break;
            case ZRPlayerMode.Multiplayer: spawned = PhotonNetwork.InstantiateSceneObject("Enemies/" + currentWave.bot, selectedPoint.position, selectedPoint.rotation, 0, null); break;          
        }

        spawned.name = currentWave.bot.Translate();
        // A non-negative taskId turns the bot into a task target that stays active after
        // completion.
        if (currentWave.taskId >= 0)
        {
            ZRTaskTarget tt = spawned.AddComponent<ZRTaskTarget>();
            tt.taskId = currentWave.taskId;
            tt.title = "Испепелитель";
            tt.deactivateOnComplete = false;
          
        }

        spawned.transform.SetParent(ZRGameController.instance.transform);
        ZRTask tsk = ZRStaff.GetTask();
        // When the current task's complexity sets followPlayer, the bot's home point becomes the
        // player's vehicle. ZRAIMover then heads for the player, rather than its spawn, whenever
        // it has no target in range.
        if (tsk.GetComplexity().followPlayer)
        {
            ZRAIMover mover = spawned.GetComponent<ZRAIMover>();
            mover.SetPlace(ZRGameController.GetController().transform);
        }
        return spawned.GetComponent<ZRVehicle>();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(transform.position, 0.5f);
        // Red marks a spawner whose first wave feeds a task.
        if (waves.Count > 0 && waves[0].taskId != -1)
        {
            Gizmos.color = Color.red;
        }
        Gizmos.DrawSphere(transform.position + Vector3.up * 4f, 3.75f);
        Gizmos.DrawLine(transform.position, transform.position + Vector3.up * 4f);
    }
}

/// <summary>
/// Per-wave settings: timer is the seconds between spawn attempts, and a taskId of -1 means no
/// task.
/// </summary>
[System.Serializable]
public class ZRWave
{
    public string bot = "Bot01";
    public ZRValue count = new ZRValue(4f);
    public int timer = 5;
    public bool waitForDeath = true;
    public float checkDistance = 30f;
    public int taskId = -1;

    public List<Transform> points = new List<Transform>();
}
