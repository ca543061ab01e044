/*
 * Toggles a world map by enabling its Canvas, blocking player input while it is shown and
 * reporting each change through OnToggle. LoadScene hides the canvas at once and starts a change
 * from the outside-campus location to the chosen target, passing Close to ChangeLocations.
 */
using System;
using ralriro.belterio.db;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.UIElements;

public class WorldMapUI : BaseHUDElement
{
    [Header("Scale Animation settings")]
    [SerializeField] private float          scaleSpeed;
    [SerializeField] private AnimationCurve openCuve;
    [SerializeField] private AnimationCurve closeCurve;
    
    
    [SerializeField] private Vector3      openedPos;
    [SerializeField] private Vector3      closedPos;
    
    Canvas canvas;
    
    public static   WorldMapUI                 instance { get; private set; }

    public          Action<bool> OnToggle                { get; set; }
    
    public override bool         isOpen => canvas.enabled;
    
    
    void Awake()
    {
        instance       = this;
        
        canvas = GetComponent<Canvas>();
        // The map starts hidden, so isOpen is false until Open.
        canvas.enabled = false;
    }

    public void LoadScene(Location targetLocation, SubLocation targetSuplocation)
    {
        canvas.enabled = false;
        LocationManager.ChangeLocations(Location.OutsideCampus, targetLocation, targetSuplocation, Close);
    }

    public override void Open()
    {
        SoundManager.instance.PlaySound(SoundType.ButtonMap);
        PlayerController.instance.disableInput = true;
        canvas.enabled = true;
        OnToggle?.Invoke(true);
    }

    public override void Close()
    {
        PlayerController.instance.disableInput = false;
        canvas.enabled = false;
        OnToggle?.Invoke(false);
    }

}
