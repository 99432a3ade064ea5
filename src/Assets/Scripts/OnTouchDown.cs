/*
 * Handles touch input every frame. Each new touch casts a ray from the main camera and sends
 * OnMouseDown to the collider it hits. Two fingers pinch-zoom the camera, and one finger pans it.
 * The three checks run independently, so a new single touch both taps and can start a scroll.
 * ScrollTouchID lasts across frames to track which finger drives panning.
 */
using UnityEngine;

public class OnTouchDown : MonoBehaviour
{
    /// <summary>
    /// A value of -1 means no finger is scrolling; otherwise it holds the fingerId of the scrolling
    /// touch.
    /// </summary>
    int ScrollTouchID = -1;

private void Update()// Update is called once per frame
    {
        int numTouches = Input.touchCount;//numero delle mie dita
        if (numTouches > 0)//se tocco il grid
        {
            for (int i=0;i<numTouches;i++)//per ogni dito
            {
                Touch touch = Input.GetTouch(i);//dito numero i
                // Only a touch's first frame counts as a tap, so a held finger does not resend
                // OnMouseDown.
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);// the z-coordinate refers to the camera
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        hit.collider.gameObject.SendMessage("OnMouseDown");//CERCO L'ESAGONO
                    }
                }

            }
        }

        if (Input.touchCount == 2)
        {
            Touch touch1 = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);

            // Subtracting deltaPosition gives each finger's position in the previous frame.
            Vector2 touch1pre = touch1.position - touch1.deltaPosition;
            Vector2 touch2pre = touch2.position - touch2.deltaPosition;

            float prevmag = (touch1pre - touch2pre).magnitude;
            float curmag = (touch1.position - touch2.position).magnitude;


            // Positive when the fingers move closer, which grows the size or field of view and
            // zooms out. For example, a gap shrinking from 200 to 180 gives a delta of 20.
            float delta = prevmag - curmag;
            if (Camera.main.orthographic)
            {
                Camera.main.orthographicSize += delta * VariabiliComuni.SensiCamera;
                // Together with the check below, this keeps the orthographic size between 0.1 and
                // 15.
                Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 0.1f);
                if (Camera.main.orthographicSize > 15)
                {
                    Camera.main.orthographicSize = 15;
                }
            }
            else
            {
                Camera.main.fieldOfView += delta * VariabiliComuni.SensiCamera;
                Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 10, 65);

            }

        }

        if(Input.touchCount==1)//scrolling
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    if (ScrollTouchID == -1)
                    {
                        ScrollTouchID = touch.fingerId;
                    }
                }
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    ScrollTouchID = -1;
                }
                if (touch.phase == TouchPhase.Moved)
                {
                    if (touch.fingerId == ScrollTouchID)
                    {
                        Transform cameraTransform = Camera.main.transform;
                        Vector3 cameraPosition = cameraTransform.position;
                        // Moves the camera opposite to the drag on the x/z plane, with screen x
                        // mapped to world x and screen y to world z, each scaled by 0.2 and
                        // SensiCamera.
                        cameraTransform.position = new Vector3(cameraPosition.x - touch.deltaPosition.x * 0.2f * VariabiliComuni.SensiCamera, cameraPosition.y, cameraPosition.z - touch.deltaPosition.y * 0.2f * VariabiliComuni.SensiCamera);

                    }
                }

            }
        }

    }
}
