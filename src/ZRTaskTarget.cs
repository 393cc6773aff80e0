/*
 * Marks a point that the player's vehicle must reach to advance the current task. At Start it
 * attaches a map marker from Resources. If the task id matches taskId, it registers with the task
 * and tracks the player vehicle, first from the controller and later through the vehicle-choose
 * event; otherwise the object is deactivated. A trigger or collision with the tracked vehicle's
 * collider calls Complete. That removes the point from the task, optionally deactivates it and
 * adds one to the player's Target statistic.
 */
using UnityEngine;


public class ZRTaskTarget : MonoBehaviour
{
    [Header("Название точки")]
    public string title = "Point1";

    [Header("Либо тип задачи и вероятность выпадения")]
    public ZRTaskAction action;

    [Header("Введите Id задачи")]
    public int taskId = -1;

    [Range(0f, 1f)]
    public float probability = 1;   

    private ZRVehicle current;
    private ZRTask task;

    public bool deactivateOnComplete = true; 
    private GameObject arrow;

    private void Start()
    {
        // The marker is created before the task check, so it exists even on objects that are then
        // deactivated.
        arrow = (GameObject)Instantiate(Resources.Load("UI/UITargetMap"));
        arrow.transform.parent = transform;
        arrow.transform.localPosition = Vector3.zero; 
        if(Init())
        {
            Subscribe(); 
        }
        else
        {
            gameObject.SetActive(false);  
        }
    }

    private bool Init()
    {      
        if(ZRStaff.instance == null)
        {
            return false;
        }
        task = ZRStaff.GetTask();                 
        if(task.id != taskId)
        {
            return false;
        }
        task.AddTarget(this);
        current = ZRGameController.GetController(); 
        
        return true;
    }

    private void OnDestroy()
    { 
        UnSubscribe();      
    }
          
    private void Subscribe()
    {
        ZRGameController.OnVehicleChooseEvent += OnVehicleChooseReaction;
    }

    private void UnSubscribe()
    {
        ZRGameController.OnVehicleChooseEvent -= OnVehicleChooseReaction; 
    }

    private void OnVehicleChooseReaction(ZRVehicle vehicle)
    {
        current = vehicle;
    }

    public void Complete()
    {
        // The membership check turns every call after the first completion into a no-op.
        if(!task.targets.Contains(this))
        {
            return;
        }
        Debug.Log("TaskTarget Complete", this);
        UnSubscribe();
        task.RemoveTarget(this);

        if (deactivateOnComplete)
        {
            gameObject.SetActive(false);           
        }
        current.commonSettings.statistic.AdditionParameter(ZRStatisticParam.Target, 1);
    }

    private void OnTriggerEnter(Collider col)
    {
        CheckCollider(col);
    }

    private void OnCollisionEnter(Collision col)
    {
        CheckCollider(col.collider);
    }

    private void CheckCollider(Collider col)
    {      

        // This tests the name of this object's own collider, not the one it touched.
        if(GetComponent<Collider>().name == "Terrain")
        {
            return;
        }
        if (current == null)
        {
            Debug.Log("current == null", this); 
            return;
        }

        // Only the tracked vehicle's collider counts, so bots and other bodies touching the point
        // are ignored.
        if(current.GetComponent<Collider>() != col)
        {
            return;
        }    
        Complete();      
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position + Vector3.up * 2f, "quest", false);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 13f);
    }
}
