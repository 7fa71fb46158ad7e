/*
 * Plays frame animations from a texture atlas by changing the texture offset and scale of this
 * object's material. Start clones the assigned material and, using atlas metadata from the
 * BackWork object, converts each named frame's pixel rectangle into texture coordinates, then
 * shows frame 0 and selects animation range 0. Each range in m_animationIndexRanges is (first
 * frame, last frame, frames per second). While enableAnimation is set, Update picks the frame from
 * the time elapsed since SetAnimationIndex; ChangeToImageIndex sets a frame directly.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// To create a new Atlas Animation:
/// 1. Use TexturePacker to create a texture atlas, XML file and MFSD file
/// 2. Copy the atlas and XML file and MFSD into same directory
/// 3. Create an AtlasObject prefab using this script by 
///    setting the value of atlasFilePath and imageFileName
/// </summary>

public class SpriteSheetAnimation : MonoBehaviour 
{
    public Material material;
    
    public string atlasFilePath;
    public string[] imageFileName;
    public bool enableAnimation = false;
    public int fps = 3;
    
    public bool m_BSliding = false;
    public float scaleDownFactor = 1.0f;
    
    private Vector2 offset;
    private Vector2 size;
    private Vector2 textureAtlasSize;
    
    private ArrayList convertedSizes = new ArrayList();
    private ArrayList convertedOffsets = new ArrayList();
    
    /// <summary>
    /// Per animation: x is the first frame index, y the last, z the playback rate in frames per
    /// second.
    /// </summary>
    public Vector3[] m_animationIndexRanges;
    public bool m_bAnimateOnce = false;
    
    private int m_currentAnimationIndex = 0;
    /// <summary>
    /// Time the current range started; frame choice is measured from it.
    /// </summary>
    private float m_timeForLastChange;
    /// <summary>
    /// Frame currently applied, shared by automatic and manual changes so an unchanged frame is not
    /// reapplied.
    /// </summary>
    private int lastFrameIndex = -1;
    /// <summary>
    /// Times the current range has reached its last frame since SetAnimationIndex.
    /// </summary>
    private int m_nTimes;
    
    // Use this for initialization
    void Start ()
    {
        if (imageFileName.Length > 0)
        {
            // Work on a copy so offsets later set through sharedMaterial do not alter the assigned
            // material asset.
            gameObject.renderer.material = new Material(material);

            doWork();
        }

        SetAnimationIndex(0);
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (enableAnimation)
        {
            changeToNextImage();
        }
    }
    
    public void doWork()
    {
        createOffsetsAndSizes();
        renderer.sharedMaterial.SetTextureOffset("_MainTex", (Vector2)convertedOffsets[0]);
        renderer.sharedMaterial.SetTextureScale("_MainTex", (Vector2)convertedSizes[0]);
    }
    
    void createOffsetsAndSizes()
    {
        BackWork tempBackWork = GameObject.Find("BackWork").GetComponent<BackWork>();
        textureAtlasSize = tempBackWork.GetMetaDataFor(atlasFilePath);
        
        for (int i=0; i<imageFileName.Length; i++)
        {
            Rect rect = tempBackWork.GetRectFor(imageFileName[i], atlasFilePath);
            offset = new Vector2(rect.x, rect.y);
            size = new Vector2(rect.width, rect.height);
            
            // Each pass overwrites the scale, so the last listed frame sets the object's size: a
            // 128-pixel-wide frame with factor 1 is 1.28 units wide.
            transform.localScale = new Vector3((size.x) / (scaleDownFactor * 100f), (size.y) / (scaleDownFactor * 100f), transform.localScale.z);            

            Vector2 sizeOfRect = new Vector2(size.x / textureAtlasSize.x, size.y / textureAtlasSize.y);
            // Atlas rectangles are measured from the top and texture coordinates from the bottom,
            // so y is flipped: a 128x64 frame at (0,0) in a 512x512 atlas gets scale (0.25, 0.125)
            // and offset (0, 0.875).
            Vector2 offsetOfRect = new Vector2(offset.x / textureAtlasSize.x,
                                    1.0f - offset.y / textureAtlasSize.y - sizeOfRect.y);

            // Make SizeRect and store it in an array
            convertedSizes.Add(sizeOfRect);

            // Make OffsetRect and store it in an array
            convertedOffsets.Add(offsetOfRect);

        }
    }
    
    void changeToNextImage()
    {
        // Frames elapsed at the range's rate, then wrapped into the range length and shifted to
        // its first frame: x=2, y=5, z=4 after 1.3 s gives 5, 5 mod 4 = 1, frame 3.
        int imageIndex = (int)((Time.time-m_timeForLastChange) * m_animationIndexRanges[m_currentAnimationIndex].z );
        
        if (m_animationIndexRanges[m_currentAnimationIndex].y + 1 - m_animationIndexRanges[m_currentAnimationIndex].x > 0)
        {
            imageIndex %= (int)(m_animationIndexRanges[m_currentAnimationIndex].y + 1 - m_animationIndexRanges[m_currentAnimationIndex].x);
        }
        else
        {
            // An empty or inverted range holds its first frame.
            imageIndex = 0;    
        }
        imageIndex += (int)m_animationIndexRanges[m_currentAnimationIndex].x;
        
        if (lastFrameIndex == imageIndex)
        {
            return;
        }
        lastFrameIndex = imageIndex;

        // A pass is counted when the range's last frame shows.
        if (imageIndex == (int)m_animationIndexRanges[m_currentAnimationIndex].y)
        { 
            m_nTimes++;
        }


        // With m_bAnimateOnce the animation stops on the range's last frame after its first pass.
        if (m_bAnimateOnce && m_nTimes >= 1)
        {
            enableAnimation = false;
            imageIndex = (int)m_animationIndexRanges[m_currentAnimationIndex].y;
        }

        renderer.sharedMaterial.SetTextureOffset("_MainTex", (Vector2)convertedOffsets[imageIndex]);
        renderer.sharedMaterial.SetTextureScale("_MainTex", (Vector2)convertedSizes[imageIndex]);
        
    }
    
    public void ChangeToImageIndex(int index)
    {
        if (lastFrameIndex == index)
        {
            return;
        }
       
        lastFrameIndex = index;

        renderer.sharedMaterial.SetTextureOffset("_MainTex", (Vector2)convertedOffsets[index]);
        renderer.sharedMaterial.SetTextureScale("_MainTex", (Vector2)convertedSizes[index]);
        
        
    }
    
    public void SetAnimationIndex(int index)
    {
        // Indexes at or past the range count are ignored; a valid one restarts the clock and the
        // pass count.
        if (index < m_animationIndexRanges.Length)
        {
            
            m_currentAnimationIndex = index;
            m_timeForLastChange = Time.time;
            
            m_nTimes = 0;
        }
    }
}
