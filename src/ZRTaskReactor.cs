/*
 * Keeps a scene object active only for the listed task ids. At Start it compares the current task
 * from ZRStaff with its list, and deactivates the object when there is no staff or no match.
 * Otherwise it listens for the task's status changes. On Complete or Fail it optionally
 * deactivates the object and stops listening.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRTaskReactor : MonoBehaviour
{
    public List<int> tasks = new List<int>();
    public bool deactivateOnEnd = true;

    private ZRTask task;
    
    private void Start()
    {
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
        if(!tasks.Contains(task.id))
        {
            return false;
        }
        Debug.Log("Init TaskReactor", this);

        return true;
    }

    private void OnDestroy()
    {
        UnSubscribe();      
    }
          
    private void Subscribe()
    {
        if(task != null)
        {
            task.OnTaskStatusChangedEvent += OnTaskStatusChangedHandler; 
        }
    }

    private void OnTaskStatusChangedHandler(ZRTaskStatus status)
    {        
        // Any other status is ignored.
        switch(status)
        {
            case ZRTaskStatus.Complete:
            case ZRTaskStatus.Fail: 
                Complete();
                break; 
        }         
    }

    private void UnSubscribe()
    {
        if (task != null)
        {
            task.OnTaskStatusChangedEvent -= OnTaskStatusChangedHandler;
        }
    }

    public void Complete()
    {
        if(deactivateOnEnd)
        {
            gameObject.SetActive(false);
        }
        // Unsubscribing here and again in OnDestroy does no harm, since removing a handler that is
        // not attached does nothing.
        UnSubscribe();       
    }
}
