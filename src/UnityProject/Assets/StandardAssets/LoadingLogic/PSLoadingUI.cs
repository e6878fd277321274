using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Ixlaria;

public class PSLoadingUI : MonoBehaviour {
    // Progress bar.
    public Slider progressBar;
    public Image background;

    public int Amount = 0;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// The setter only stores the value and touches neither the slider nor the background.
    /// Subclasses can override it to do more.
    /// </summary>
    public virtual int tweenedAmount
    {
        get
        {
            return Amount;
        }

        set
        {
            Amount = value;
        }
    }

    /// <summary>
    /// Does nothing here, so the amount only changes through a subclass or SetAmount.
    /// </summary>
    public virtual void SetDisplayAmount(int changedAmount, float duration)
    {
    }

    // The Amount value will be set to the changedAmount immediately with no tween
    protected virtual void SetAmount(int changedAmount)
    {
        tweenedAmount = changedAmount;
    }

    void OnDestroy()
    {
    }
}
