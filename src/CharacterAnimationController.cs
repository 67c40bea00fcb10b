using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the prince's motions on his model (the Player's current character) and on the HUD's clone of it.
/// A motion's Animator state is named after it, e.g. "OUJI_MOT_HANG".
/// </summary>
public class CharacterAnimationController : MonoBehaviour
{
    private Animator mClone;
    private float mSpeed = 1f;
    private bool mPaused;

    public void SetClone(GameObject clone, Animator animator)
    {
        mClone = animator;
    }

    /// <summary>repeat is the simulation's loop count; an Animator state loops by itself.</summary>
    public void PlayAnimation(DefineEnum.OUJI_MOT motion, float speed, int repeat = 0)
    {
        mSpeed = speed;
        foreach (Animator animator in Animators())
        {
            animator.Play(motion.ToString());
            animator.speed = mPaused ? 0f : speed;
        }
    }

    public void PauseAnimation()
    {
        mPaused = true;
        foreach (Animator animator in Animators())
        {
            animator.speed = 0f;
        }
    }

    /// <summary>Resumes at the motion's speed, or at normal speed when restoreSpeed is false.</summary>
    public void ResumeAnimation(bool restoreSpeed = true)
    {
        mPaused = false;
        if (!restoreSpeed)
        {
            mSpeed = 1f;
        }
        foreach (Animator animator in Animators())
        {
            animator.speed = mSpeed;
        }
    }

    private List<Animator> Animators()
    {
        List<Animator> animators = new List<Animator>();
        GameObject model = GetComponent<Player>().GetCurrentCharacter();
        if (model != null && model.GetComponent<Animator>() != null)
        {
            animators.Add(model.GetComponent<Animator>());
        }
        if (mClone != null)
        {
            animators.Add(mClone);
        }
        return animators;
    }
}
