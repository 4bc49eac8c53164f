/*
 * Groups three things: an Inspector-serializable references holder, per-frame input polling that
 * sorts the first touch by phase and the arrow keys by press, hold and release, and button
 * callbacks, one of which reloads the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Snippets
{
    /// <summary>
    /// Serializable, so its fields show up nested in the Inspector when the owning object is
    /// serialized.
    /// </summary>
    [System.Serializable]
    public class EditorReferences
    {
        public GameObject example;
    }

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    private void InputHandling ()
    {
        // Mobile input
        if ( Input.touchCount > 0 )
        {
            // Only the first touch is inspected; any other simultaneous touches are ignored.
            if ( Input.GetTouch ( 0 ).phase == TouchPhase.Began )
            {
            }
            else if ( Input.GetTouch ( 0 ).phase == TouchPhase.Stationary ||
                    Input.GetTouch ( 0 ).phase == TouchPhase.Moved )
            {
            }
            else if ( Input.GetTouch ( 0 ).phase == TouchPhase.Ended )
            {
            }
            else if ( Input.GetTouch ( 0 ).phase == TouchPhase.Canceled )
            {
            }
        }

        // Keyboard input
        if ( Input.GetKeyDown ( KeyCode.LeftArrow ) )
        {
        }
        if ( Input.GetKeyDown ( KeyCode.RightArrow ) )
        {
        }

        if ( Input.GetKeyDown ( KeyCode.UpArrow ) )
        {
        }
        if ( Input.GetKeyDown ( KeyCode.DownArrow ) )
        {
        }

        // GetKey is true on every frame the key is held, while GetKeyDown and GetKeyUp fire only
        // on the frame of press or release.
        if ( Input.GetKey ( KeyCode.LeftArrow ) )
        {
        }
        if ( Input.GetKey ( KeyCode.RightArrow ) )
        {
        }

        if ( Input.GetKey ( KeyCode.UpArrow ) )
        {
        }
        if ( Input.GetKey ( KeyCode.DownArrow ) )
        {
        }

        if ( Input.GetKeyUp ( KeyCode.LeftArrow ) )
        {
        }
        if ( Input.GetKeyUp ( KeyCode.RightArrow ) )
        {
        }

        if ( Input.GetKeyUp ( KeyCode.UpArrow ) )
        {
        }
        if ( Input.GetKeyUp ( KeyCode.DownArrow ) )
        {
        }
    }

    public void CALLBACK_BUTTON_XXXXX ()
    {
    }

    public void CALLBACK_BUTTON_RestartGame ()
    {
        // Loading the active scene by its own name restarts it from its saved state.
        SceneManager.LoadScene ( SceneManager.GetActiveScene ().name );
    }
}
