/*
 * Picks one random face for each mood (sad, happy, bump) from either the small or the regular face
 * sets, chosen by the object's x scale, and destroys every other candidate. MakeFace then shows
 * only the face for the requested mood. A bump goes back to sad after a quarter second of real
 * time, and once happy the face never changes again. Awake must run the three pickers before the
 * first MakeFace, because MakeFace uses their chosen faces.
 */
using System.Collections.Generic;
using System.Linq;
using Extensions;
using UnityEngine;

[RequireComponent(typeof(MergableShape))]
public class WobblyAddon : MonoBehaviour
{
    public GameObject SadFaces;
    public GameObject HappyFaces;
    public GameObject BumpFaces;

    public GameObject SadSmallFaces;
    public GameObject HappySmallFaces;
    public GameObject BumpSmallFaces;

    private Transform _sadFace;
    private Transform _happyFace;
    private Transform _bumpFace;

    private FaceState _faceState;

    private void Awake()
    {
        SetSadFace();
        SetHappyFace();
        SetBumpFace();
        MakeFace(FaceState.Sad);
    }

    public void MakeFace(FaceState state)
    {
        // Any exception raised while showing or hiding faces is swallowed, so callers never see
        // one.
        try
        {
            // Happy is final: every later call, including the delayed revert from a bump, returns
            // here.
            if (_faceState == FaceState.Happy)
            {
                return;
            }

            _faceState = state;
            _sadFace.SetActive(state == FaceState.Sad);
            _bumpFace.SetActive(state == FaceState.Bump);
            _happyFace.SetActive(state == FaceState.Happy);

            if (state == FaceState.Bump)
            {
                MakeSadAgain();
            }
        }
        catch
        {
            /* ignored */
        }
    }

    private async void MakeSadAgain()
    {
        await new WaitForSecondsRealtime(0.25f);
        // Checked again after the wait so that a state set in between, such as happy or a newer
        // bump, is not overwritten.
        if (_faceState == FaceState.Bump)
        {
            MakeFace(FaceState.Sad);
        }
    }

    /// <summary>
    /// Example: an x scale of 0.4 counts as small; 0.41 uses the regular sets.
    /// </summary>
    private bool IsSmall => transform.localScale.x <= 0.4f;

    private void SetSadFace()
    {
        List<Transform> faces;
        if (IsSmall)
        {
            // The face set for the unused size is destroyed outright.
            Destroy(SadFaces);
            // GetComponentsInChildren(true) also returns inactive children and the parent's own
            // transform, so the parent is removed to leave only the face candidates.
            faces = SadSmallFaces.GetComponentsInChildren<Transform>(true).ToList();
            faces.Remove(SadSmallFaces.transform);
        }
        else
        {
            Destroy(SadSmallFaces);
            faces = SadFaces.GetComponentsInChildren<Transform>(true).ToList();
            faces.Remove(SadFaces.transform);
        }

        _sadFace = faces.Random();
        // Only the sad face is hidden here; MakeFace(Sad) in Awake then shows it and hides the
        // other two.
        _sadFace.SetActive(false);
        foreach (var face in faces)
        {
            if (face == _sadFace)
            {
                continue;
            }

            Destroy(face.gameObject);
        }
    }

    private void SetHappyFace()
    {
        List<Transform> faces;
        if (IsSmall)
        {
            Destroy(HappyFaces);
            faces = HappySmallFaces.GetComponentsInChildren<Transform>(true).ToList();
            faces.Remove(HappySmallFaces.transform);
        }
        else
        {
            Destroy(HappySmallFaces);
            faces = HappyFaces.GetComponentsInChildren<Transform>(true).ToList();
            faces.Remove(HappyFaces.transform);
        }

        _happyFace = faces.Random();
        foreach (var face in faces)
        {
            if (face == _happyFace)
            {
                continue;
            }

            Destroy(face.gameObject);
        }
    }

    private void SetBumpFace()
    {
        List<Transform> faces;
        if (IsSmall)
        {
            Destroy(BumpFaces);
            faces = BumpSmallFaces.GetComponentsInChildren<Transform>(true).ToList();
            faces.Remove(BumpSmallFaces.transform);
        }
        else
        {
            Destroy(BumpSmallFaces);
            faces = BumpFaces.GetComponentsInChildren<Transform>(true).ToList();
            faces.Remove(BumpFaces.transform);
        }

        _bumpFace = faces.Random();
        foreach (var face in faces)
        {
            if (face == _bumpFace)
            {
                continue;
            }

            Destroy(face.gameObject);
        }
    }
}
