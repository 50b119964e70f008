/*
 * Scrolls layered backgrounds endlessly by wrapping each child segment around the main camera.
 * Awake reads the hierarchy once into per-layer lists plus one segment length per layer. Every
 * frame, Update then moves any segment more than one and a half lengths from the camera by three
 * lengths to the other side.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundHandler : MonoBehaviour
{
    [SerializeField] public List<List<Transform>> backgroundLayer;
    private float[] segmentLength;

    void Awake()
    {
        // Set layers and their backgrounds to what you have in the hierarchy
        backgroundLayer = new List<List<Transform>>();
        for (int i = 0; i < transform.childCount; i++)
        {
            backgroundLayer.Add(new List<Transform>());
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                backgroundLayer[i].Add(transform.GetChild(i).GetChild(j));
            }
        }

        // Prepare Array holding segment lengths
        segmentLength = new float[backgroundLayer.Count];
        for (int i = 0; i < segmentLength.Length; i++)
        {
            // A layer's segment length is the absolute x of its first child, so each layer needs
            // at least one child.
            segmentLength[i] = Mathf.Abs(backgroundLayer[i][0].transform.position.x);
        }
    }

    void Update()
    {
        BackgroundScrolling();
    }

    // Move backgrounds depending on their position and the camera's position
    private void BackgroundScrolling()
    {
        for (int i = 0; i < backgroundLayer.Count; i++)
        {
            for (int j = 0; j < backgroundLayer[i].Count; j++)
            {
                if(backgroundLayer[i][j].position.x < Camera.main.transform.position.x - segmentLength[i] * 1.5f)
                {
                    // Example: with length 10 and the camera at 0, a segment at -16 is past -15,
                    // so it moves to 14.
                    backgroundLayer[i][j].position += Vector3.right * segmentLength[i] * 3f;
                }
                else if (backgroundLayer[i][j].position.x > Camera.main.transform.position.x + segmentLength[i] * 1.5f)
                {
                    backgroundLayer[i][j].position += Vector3.left * segmentLength[i] * 3f;
                }
            }
        }
    }
}
