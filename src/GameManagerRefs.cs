/*
 * Scene component holding the required gameplay references. During OnInit_Init it publishes itself
 * as GameManager.Refs, so GameManager code reading Refs depends on that init step having run.
 */
using LorvaTor;
using UnityEngine;

public class GameManagerRefs : LifeCycleAttacher, IInitializationEvents
{
    [NotNull]
    public BallBehaviour Ball = null;
    [NotNull]
    public TrajectoryDesigner TrajectoryDesigner = null;
    [NotNull]
    public ParticleSystem LevelCompleteParticles = null;
    [NotNull]
    public FieldsManager FieldSwitch = null;
    [NotNull]
    public CameraManager CameraManager = null;
    [NotNull]
    public ParticleSystem WaterSplash = null;
    [NotNull]
    public SpriteRenderer TrajectoryBG = null;




    #region Life cycle

    public virtual void OnInit_AppLaunch()
    {
    }

    public virtual void OnInit_Init()
    {
        GameManager.Refs = this;
    }
    #endregion //Life cycle
}
