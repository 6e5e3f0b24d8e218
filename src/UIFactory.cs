/*
 * Drives the factory panel on top of UIFarm. Open collects a waiting drop instead of opening the
 * panel. Otherwise SetTargets subscribes to the target's job-queue events, and OnOpen zooms the
 * camera and opens TaskPanel. Dragging a recipe far enough starts a job. OnClose restores the
 * zoom, removes the same handlers and clears _factory.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Entities.Components;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

public class UIFactory : UIFarm
{
    public TaskPanel TaskPanel;

    public Text attentionText;
    private EntityBusiness _factory;
    private Vector3 startPosition;

    protected override void ReciepeDragStart(int _reciepeId)
    {
        startPosition = Input.mousePosition;

        producing = ItemDatabase.instance[_reciepeId];
    }

    protected override void ReciepeDragEnd(int receipeId, bool _isCanceled)
    {
        // A drag shorter than 10 pixels from the point saved in ReciepeDragStart counts as a tap
        // and starts nothing.
        if (Vector2.Distance(startPosition, Input.mousePosition) < 10f)
        {
            return;
        }

        // A job starts only on an idle business whose drop has room. TaskPanel refreshes even if
        // StartJob fails.
        if (_factory != null && _factory.IsIdle() && !_factory.DropIsFull())
        {
            if (_factory.StartJob(producing))
            {
                AudioController.Play("pop");
            }

            TaskPanel.Refresh();
        }
    }

    protected override void SetUIInfo(ref FeedUIResult _info)
    {
        var reciepes = targetJob.Settings.RecipeList;
        // An empty recipe list leaves _info.Receipes as it was.
        if (reciepes.Count > 0)
        {
            _info.Receipes = reciepes;
        }
        ShowPanel();
    }

    protected override void SetTargets(EntityBase _entity)
    {
        target = _entity;
        
        var jobs = target.GetData<ComponentJobQueueData>();
        jobs.OnDropUpdate += JobOnOnDropUpdate;
        jobs.OnProduceBegin += JobOnOnProduceBegin;
        // Begin and finish share one handler, so TaskPanel is rebuilt at both. OnClose must remove
        // exactly these three.
        jobs.OnProduceFinish += JobOnOnProduceBegin;
        
       _factory = target as EntityBusiness;

        attentionText.enabled = _factory != null && _factory.DropIsFull();
    }

    private void JobOnOnDropUpdate(ComponentJobQueueData componentJobQueueData)
    {
        // _factory is null when the target is not an EntityBusiness, so the event's entity is
        // tried instead.
        if (_factory == null)
        {
            _factory = componentJobQueueData.Entity as EntityBusiness;
        }
        
        if (_factory == null)
        {
            return;
        }

        attentionText.enabled = _factory.DropIsFull();
    }
    
    private void JobOnOnProduceBegin(ComponentJobQueueData componentJobQueueData, EntityJob entityJob)
    {
        if (_factory == null ||  componentJobQueueData.Entity == _factory)
        {
            TaskPanel.Init(componentJobQueueData);
        }
    }

    public override void OnOpen()
    {
        lastZoom = GameCamera.instance.zoom;
        GameCamera.instance.Zoom(GameCamera.ZoomLevel.DEFAULT, false);
        
        TaskPanel.Open();
        
        base.OnOpen();
    }

    protected override void AfterInit()
    {
        base.AfterInit();
        TaskPanel.Init(targetJob);
    }

    public override bool Open(EntityBase _entity)
    {
        EntityProducer factory = _entity as EntityProducer;
        // When a drop is waiting, it is collected and Open returns false without opening the
        // panel.
        if (factory != null && factory.jobs.GotDrop())
        {
            factory.TryCollect();
            return false;
        }

        base.Open(_entity);
        return true;
    }

    public override void OnClose()
    {
        // A lastZoom of -1 means no zoom is saved, so a second close does not zoom again.
        if (lastZoom >= 0)
        {
            GameCamera.instance.Zoom(lastZoom,false);
            lastZoom = -1;
        }

        TaskPanel.Close();

        var jobs = target.GetData<ComponentJobQueueData>();
        jobs.OnDropUpdate -= JobOnOnDropUpdate;
        jobs.OnProduceBegin -= JobOnOnProduceBegin;
        jobs.OnProduceFinish -= JobOnOnProduceBegin;
        
        _factory = null;
        
        base.OnClose();
    }
}
