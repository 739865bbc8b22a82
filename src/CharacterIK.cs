using UnityEngine;

/// <summary>
/// Pins both feet and both hands to the four target transforms during the Animator's IK pass. All
/// four targets must be assigned.
/// </summary>
public class CharacterIK : MonoBehaviour
{
    float positionWeight = 1f;
    float rotationWeight = 1f;
    public Transform leftFootObj;
    public Transform rightFootobj;
    public Transform lefthandPos;
    public Transform rightHandPos;

    Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Called only when the Animator layer has IK Pass enabled.
    /// </summary>
    void OnAnimatorIK(int layerIndex)
    {

        // All four goals use the same two weights, both 1, so the targets fully replace the
        // animated pose. At weight 0 the position and rotation calls below would have no effect.
        animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, positionWeight);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, rotationWeight);

        animator.SetIKPosition(AvatarIKGoal.LeftFoot, leftFootObj.position);
        animator.SetIKRotation(AvatarIKGoal.LeftFoot, leftFootObj.rotation);

        animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, positionWeight);
        animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, rotationWeight);

        animator.SetIKPosition(AvatarIKGoal.RightFoot, rightFootobj.position);
        animator.SetIKRotation(AvatarIKGoal.RightFoot, rightFootobj.rotation);

        animator.SetIKPositionWeight(AvatarIKGoal.RightHand, positionWeight);
        animator.SetIKRotationWeight(AvatarIKGoal.RightHand, rotationWeight);

        animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandPos.position);
        animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandPos.rotation);

        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, positionWeight);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, rotationWeight);

        animator.SetIKPosition(AvatarIKGoal.LeftHand, lefthandPos.position);
        animator.SetIKRotation(AvatarIKGoal.LeftHand, lefthandPos.rotation);


    }

}
