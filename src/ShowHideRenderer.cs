/*
 * Turns the attached renderer on for ShowKeysHelp and DoShow and off for HideKeysHelp and Remove;
 * the joy argument is ignored.
 */
using UnityEngine;

public class ShowHideRenderer : MonoBehaviour
{
    void ShowKeysHelp(bool joy)
    {
        renderer.enabled = true;
    }

    void HideKeysHelp(bool joy)
    {
        renderer.enabled = false;
    }

    void Remove()
    {
        renderer.enabled = false;
    }

    void DoShow()
    {
        renderer.enabled = true;
    }
}
