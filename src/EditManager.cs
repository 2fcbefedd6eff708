/*
 * Runs the map editor and loads maps for play. In edit mode, Update pans the camera with WASD. A
 * held left click over the edit area raycasts the Hex layer and applies the current tool, which
 * reparents the hex under a region (a child of mapContainer), under hexContainer or under
 * oceanContainer. Region membership is simply parenthood, and regionID picks which mapContainer
 * child the tools act on. UpdateRegions rebuilds the region cards and textures. Save writes
 * regions as Stack lines, and Load arms CoLoad, which Update then runs one step per frame.
 * Deferred work is driven by the flags doPostStart, doCoLoad and doQueueUpdate, which Update polls
 * even outside edit mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EditManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the methods below reach shared state through this static rather than through
    /// this.
    /// </summary>
    public static EditManager instance;

    public bool editing = false;
    public int mapID = 0;
    static string mapPath = "Assets/Resources/Maps/";
    /// <summary>
    /// Separator placed between persistentDataPath and the map file name in Save and CoLoad.
    /// </summary>
    public const string dir = "/";

    public Transform mapContainer;
    public Transform hexContainer;
    public Transform oceanContainer;

    public GameObject emptyRegion;
    /// <summary>
    /// ClearRegions looks up hexes named "HexBase (0)" to "HexBase (maxHex-1)", so hexes with
    /// higher numbers are not moved back.
    /// </summary>
    public int maxHex;

    /// <summary>
    /// Index of the selected region among mapContainer's children; set from the clicked card and
    /// checked by ValidRegion before any GetChild(regionID).
    /// </summary>
    int regionID = 0;

    public Color colorOff = new Color(1f, 0f, 0f);
    public Color colorOn = new Color(0f, 1f, 0f);
    public Color capitolOff = new Color(.25f, .25f, .25f);
    public Color capitolOn = new Color(1f, 1f, 0f);

    public GameObject pfCard;
    public GameObject mainCamera;
    public float moveSpeed;

    /// <summary>
    /// Tool codes stored in editValue; Update compares against them and SetEditValue maps them to
    /// labels.
    /// </summary>
    public static class EditValue
    {
        public const int AddHex=0;
        public const int RemoveHex=1;
        public const int Capital=2;
        public const int Ocean=3;
        public const int RegionTemplate0=4;
    }

    public Texture texHex;
    public Texture texOcean;
    public Texture texCapital;
    public Texture texOn;
    public Texture texOff;

    public int editValue=EditValue.AddHex;

    public ISliderH iSliderFile;
    public Text textFile;
    public Text textFunction;
    public Text textStatus;

    public GameObject StatusScreen;

    /// <summary>
    /// True from Load until CoLoad's last step; GameManager polls it to know when the map is ready.
    /// </summary>
    public bool loading = false;

    public int status;

    public ItemListManager itemListRegions;

    /// <summary>
    /// Set by Start in edit mode so the first UpdateRegions runs 0.1 seconds later, through
    /// PostStart.
    /// </summary>
    public bool doPostStart;
    public bool doQueueUpdate;
    private float timer;

    private void Awake()
    {
        instance=this;
    }
    void Start()
    {
    if(!instance.editing)
    {
	return;
    }
	doPostStart=true;

    }
    /// <summary>
    /// Sums frame times until they reach the threshold, then runs UpdateRegions once and clears the
    /// flag; at 60 frames per second a threshold of 0.1 takes about six frames.
    /// </summary>
    void PostStart(float time)
    {
	timer+=Time.deltaTime;
	if(timer>=time)
	{
	    doPostStart=false;
	    instance.UpdateRegions();
	}
    }

    // Update is called once per frame
    void Update()
    {
	// These deferred steps run before the edit-mode check, so loading and queued refreshes also
	// work in play.
	if(doPostStart)
	{
	    PostStart(0.1f);
	}
	
	if(doCoLoad)
	{
	    CoLoad();
	}
	
	if(doQueueUpdate)
	{
	    QueueUpdate();
	}
	
	if(!instance.editing)
	    return;

	// region Moving
        if (Input.GetKey(KeyCode.W))
        {
            // Scaled by deltaTime so moveSpeed is in world units per second, e.g. 10 at 0.02 s per
            // frame moves 0.2 along z.
            mainCamera.transform.position+=new Vector3(0.0f, 0.0f, moveSpeed*Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S))
        {
            mainCamera.transform.position+=new Vector3(0.0f, 0.0f, -moveSpeed*Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.A))
        {
            mainCamera.transform.position+=new Vector3(-moveSpeed*Time.deltaTime, 0.0f, 0.0f);
        }
        if (Input.GetKey(KeyCode.D))
        {
            mainCamera.transform.position+=new Vector3(moveSpeed*Time.deltaTime, 0.0f, 0.0f);
        }

	// The button is polled while held, so dragging applies the tool to each hex the cursor passes
	// over.
	if(Input.GetMouseButton(0)==true)
	{
	    if(UI.MouseOverUI("EditArea"))
	    {

	// Bit mask with only the Hex layer set, so the ray ignores every other collider.
	int mask = 1<<LayerMask.NameToLayer("Hex");
	Ray ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
	
        RaycastHit hit;
	if(Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
	{
	    if(hit.collider.gameObject!=null)
	    {
		if(editValue==EditValue.AddHex)
		{
		    // Guards GetChild(regionID), which throws when the index is past the last region.
		    if(ValidRegion())
		    {
		    hit.collider.gameObject.transform.SetParent(instance.mapContainer.GetChild(regionID).transform);
		    instance.UpdateRegions();
		    MapManager.instance.SetBorders();
		    }
		}
		if(editValue==EditValue.RemoveHex)
		{
		    if(ValidRegion())
		    {
		    // Unassigned hexes go back to hexContainer; CoLoad later moves any hex still there
		    // into the ocean.
		    hit.collider.gameObject.transform.SetParent(instance.hexContainer);
		    instance.UpdateRegions();
		    MapManager.instance.SetBorders();
		    }
		}
		if(editValue==EditValue.Capital)
		{
		    if(ValidRegion())
		    {
			// Only the capital reference changes; the hex is not reparented, so a capital can lie
			// outside its region.
			instance.mapContainer.GetChild(regionID).gameObject.GetComponent<Region>().capital=hit.collider.gameObject.transform;
		    instance.UpdateRegions();
		    MapManager.instance.SetBorders();
		    }
		}
		if(editValue==EditValue.Ocean)
		{
		    // Needs no selected region, so it is not guarded by ValidRegion.
		    hit.collider.gameObject.transform.SetParent(instance.oceanContainer);
		    instance.UpdateRegions();
		    MapManager.instance.SetBorders();
		}
		if(editValue==EditValue.RegionTemplate0)
		{
		    if(ValidRegion())
		    {
		    hit.collider.gameObject.transform.SetParent(instance.mapContainer.GetChild(regionID).transform);
		    instance.mapContainer.GetChild(regionID).gameObject.GetComponent<Region>().capital=hit.collider.gameObject.transform;
		    // The hex name is turned into grid coordinates, and GetHex is asked for each of the
		    // six directions; a null result, as at a map edge, is skipped.
		    Vector2 hexNum=MapManager.instance.GetHexPos(hit.collider.gameObject.name);
		    for(int i=0; i<6;i++)
		    {
			GameObject n=MapManager.instance.GetHex((int)hexNum.x, (int)hexNum.y, i);
			if(n!=null)
			{
			n.transform.SetParent(instance.mapContainer.GetChild(regionID).transform);
			}
		    }
		    instance.UpdateRegions();
		    MapManager.instance.SetBorders();
		    }
		}
	    }
	}                            

	    }
	}

    }


    /// <summary>
    /// A value outside the tool codes is still stored but shows "Function", and Update applies no
    /// tool for it.
    /// </summary>
    public void SetEditValue(int value)
    {
	editValue=value;
	switch(value)
	{
	case EditValue.AddHex:
	    textFunction.text = "Add Hex";
	    break;
	case EditValue.RemoveHex:
	    textFunction.text = "Remove Hex";
	    break;
	case EditValue.Capital:
	    textFunction.text = "Capital";
	    break;
	case EditValue.Ocean:
	    textFunction.text = "Ocean";
	    break;
	case EditValue.RegionTemplate0:
	    textFunction.text = "Region Template 0";
	    break;
	default:
	    textFunction.text = "Function";
	    break;
	};
    }

    public void OnItemClicked()
    {
	// The card index becomes regionID, which Update then uses as a mapContainer child index.
	instance.regionID=itemListRegions.itemID;
	instance.UpdateRegions();
    }

    bool ValidRegion()
    {
	// Returns true only when regions exist and regionID is below their count; with 3 regions,
	// regionID 3 gives false.
	int count=instance.mapContainer.childCount;
	if(count==0)
	{
	    return false;
	}

	if(instance.regionID>=count)
	{
	    return false;
	}
	else
	{
	 return true;
	}
    }

    /// <summary>
    /// Deletes old cards only in edit mode, then adds one card per region. The region at index
    /// regionID gets the on texture and color, and every other region gets the off pair. A region
    /// with a capital also gets the capital texture and the on capital color. The card label is the
    /// region name with " Board" and one less than its child count, e.g. "Region (2) Board [ 4] "
    /// for five children.
    /// </summary>
    public void UpdateRegions()
    {
	GameObject[] go = Region.GetAllRegions();
	
	if(instance.editing)
	{
	    // remove old cards
		itemListRegions.DeleteAll();

	}
	// make new cards
	for(int i=0; i<go.Length; i++)
	{
		GameObject card = Instantiate(instance.pfCard);
		if(instance.regionID==i)
		{
		    go[i].GetComponent<Region>().SetTexture(instance.texOn);
		    card.transform.Find("Background").GetComponent<Image>().color=colorOn;
		}
		else
		{
		    go[i].GetComponent<Region>().SetTexture(instance.texOff);
		    card.transform.Find("Background").GetComponent<Image>().color=colorOff;
		}

		if(go[i].GetComponent<Region>().capital!=null)
		{
		    go[i].GetComponent<Region>().capital.gameObject.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", instance.texCapital);
		    card.transform.Find("Color").GetComponent<Image>().color=capitolOn;
		}
		else
		{
		    card.transform.Find("Color").GetComponent<Image>().color=capitolOff;
		}

		card.name=go[i].name + " Board";
		card.transform.Find("Text").GetComponent<TextMeshProUGUI>().text= card.name + " [ " + (go[i].transform.childCount-1).ToString() + "] "; 
		itemListRegions.AddItem(card);
	}
	MapManager.instance.SetBorders();

	// make hexBase non transparent
	for(int i=0; i<hexContainer.childCount; i++)
	{
	    // Children named "Dice" are skipped; every other child is given the plain hex texture.
	    if(hexContainer.GetChild(i).name != "Dice" )
	    {
	    hexContainer.GetChild(i).gameObject.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", instance.texHex);
	    }
	}
	// make ocean non transparent
	for(int i=0; i<oceanContainer.childCount; i++)
	{
	    if(oceanContainer.GetChild(i).name != "Dice" )
	    {
	    oceanContainer.GetChild(i).gameObject.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", instance.texOcean);
	    }
	}

    }

    public void AddRegion()
    {
	// The name uses the count taken before adding, so with 3 regions the new one is "Region (3)".
	int count=Region.GetAllRegions().Length;
	GameObject instR = GameObject.Instantiate(emptyRegion);
	instR.name="Region ("+count.ToString()+")";

	instR.transform.SetParent(mapContainer);
	// Runs before the new region is counted, so the old count is the new region's index.
	itemListRegions.iSlider.hiValue=count;
	instance.UpdateRegions();
    }

    public void RemoveRegion()
    {
	// Takes the last child of mapContainer, returns its non-Dice children to hexContainer and
	// destroys it. The refresh is queued, because Destroy takes effect only after the current
	// frame and the region would still be found now.
	if(Region.GetAllRegions().Length==0)
	    return;

	int count=Region.GetAllRegions().Length-1;
	Transform trans=instance.mapContainer.GetChild(count);
	Children.Do(trans, new RemoveRegoinFn());
	trans.gameObject.GetComponent<Region>().capital=null;
	Destroy(trans.gameObject);
	instance.doQueueUpdate=true;
	instance.stepQueueUpdate=0;
    }

    private int stepQueueUpdate=0;
    /// <summary>
    /// Step 0 only waits out the frame in which the region was destroyed; step 1 rebuilds cards and
    /// borders and clears the flag.
    /// </summary>
    void QueueUpdate()
    {
	if(instance.stepQueueUpdate==0)
	{
	instance.stepQueueUpdate++;
	return;
	}

	if(instance.stepQueueUpdate==1)
	{
	    instance.UpdateRegions();
	    MapManager.instance.SetBorders();
	    instance.doQueueUpdate=false;
	}
    }


    /// <summary>
    /// Callback given to Children.Do; it sends each child except the one named "Dice" back to
    /// hexContainer.
    /// </summary>
    public class RemoveRegoinFn :ChildProcess
    {
    public override void ProcessChild(Transform t)
    {
	if(t.name != "Dice")
	{
	    t.SetParent(EditManager.instance.hexContainer);
	}
    }
    }

    public void File_Changed()
    {
	// The slider value is truncated to an integer map number and echoed in the label.
	instance.mapID=(int)iSliderFile.value;
	textFile.text=instance.mapID.ToString();
    }

    /// <summary>
    /// The file is a region count, then for each region with hexes: its name, its hex count, one
    /// line per hex name and its capital name, each line built with Stack. Written regions are
    /// renamed from 0 in order, so regions with 1, 4 and 3 children give a header of 2, with
    /// "Region (0)" holding 3 hexes and "Region (1)" holding 2.
    /// </summary>
    public void Save()
    {
	FileIO fio=new FileIO();
	Stack stack=new Stack();


	// Writes to persistentDataPath, where CoLoad looks first.
	string path=Application.persistentDataPath + dir + instance.mapID.ToString() + ".txt";
	// A region with hexes and no capital can't be written, so nothing is.
	if(System.Array.TrueForAll(Region.GetAllRegions(), r => r.transform.childCount<2 || r.GetComponent<Region>().capital!=null) && fio.OpenFileForWrite(path)==true)
	{
	GameObject[] regions = Region.GetAllRegions();
	    stack=new Stack();
	    // The header counts only the regions with hexes, the ones written below.
	    stack.PutInt(System.Array.FindAll(regions, r => r.transform.childCount>1).Length);
	    fio.Out.WriteLine(stack.GetStack());
	
	int rcount=0;
	for(int iRegion=0; iRegion<regions.Length; iRegion++)
	{
	    if(regions[iRegion].transform.childCount>1)
	    {
		stack=new Stack();
		stack.PutString("Region ("+rcount+++")");
		fio.Out.WriteLine(stack.GetStack());

		int count=regions[iRegion].transform.childCount-1;
		// write count
		if(count>0)
		{
		stack=new Stack();
		stack.PutInt(count);
		fio.Out.WriteLine(stack.GetStack());

		for(int iHex=0; iHex<regions[iRegion].transform.childCount; iHex++)
		{
		    Transform trans=regions[iRegion].transform.GetChild(iHex);
		    if(trans.gameObject.name!="Dice")
		    {
		    string name=trans.gameObject.name;
		    stack=new Stack();
		    stack.PutString(name);
		    fio.Out.WriteLine(stack.GetStack());
		    }
		}
		}

		//write capital
		stack=new Stack();
		// Every written region has a capital, checked before the file was opened.
		stack.PutString(regions[iRegion].GetComponent<Region>().capital.gameObject.name);
		fio.Out.WriteLine(stack.GetStack());
	    }
	}

	fio.CloseFile();
	}
	else
	{
	    // Reached when a region with hexes has no capital or the file can't be opened.
	    Debug.Log("Save Error");
	}
    }

    public bool doCoLoad=false;
    /// <summary>
    /// Stage counter for CoLoad; Load replaces it so each load starts again at stage 0.
    /// </summary>
    InitStep initCoLoad=new InitStep();

    /// <summary>
    /// Only arms the load; the work happens across the next Update calls, one stage per frame.
    /// </summary>
    public void Load()
    {
	instance.loading=true;
	initCoLoad=new InitStep();
	instance.doCoLoad=true;
    }
    public void CoLoad()
    {
	if(initCoLoad.Is(0))
	{
	  // [Load] [ClearRegions] ;
	    instance.loading=true;
	    // Returning here gives Destroy a frame to take effect, so the lookups by region name in
	    // the next stage don't find the old regions.
	    instance.ClearRegions();
	    initCoLoad.Next();

	    return;
	}

	if(initCoLoad.Is(1))
	{
	  // [Load] [ProcessFile] ;
	  AndroidTextRscIO io=new AndroidTextRscIO();
	    Stack stack=new Stack();

	    // A map saved by the editor is read before the shipped one.
	    FileIO fio=new FileIO();
	    if(fio.OpenFileForRead(Application.persistentDataPath + dir + instance.mapID.ToString() + ".txt"))
	    {
		// The saved file is read whole into a StringReader, so the reading code below is the same
		// for both sources.
		io.In=new System.IO.StringReader(fio.In.ReadToEnd());
		fio.CloseFile();
	    }

	    // A non-null reader means the saved file was found; otherwise the shipped map for mapID is
	    // opened.
	    if(io.In!=null || io.OpenFileForRead(MapManager.instance.mapFile[(instance.mapID)])==true)
	    {
		// A map that names a missing hex or capital, or has fewer regions than its header, is
		// read as far as it goes; the file is closed and the load goes on.
		try
		{
		// read num regions

		stack=new Stack(io.In.ReadLine());
		int numRegions=stack.GetInt();

		for(int iRegion=0; iRegion<numRegions; iRegion++)
		{
		    // // [Region] [ID]
		    stack=new Stack(io.In.ReadLine());
		    string regionName=stack.GetString();

		    // create region or joins to old one
		    GameObject region=null;
		    // Looks only among mapContainer's direct children; a region with the same name is
		    // reused rather than duplicated.
		    Transform trans=instance.mapContainer.Find(regionName);
		    if(trans==null)
		    {
			region = GameObject.Instantiate(instance.emptyRegion);
		    }
		    else
		    {
			region=trans.gameObject;
		    }

		    region.name=regionName;
		    region.transform.SetParent(instance.mapContainer);
		    
		    // // [Region] [Count]
		    stack=new Stack(io.In.ReadLine());
		    int numHexes=stack.GetInt();

		    // // [Region] [HexID]
		    for(int iHex=0; iHex<numHexes; iHex++)
		    {
			stack=new Stack(io.In.ReadLine());
			string hexName=stack.GetString();
		    GameObject hex=GameObject.Find(hexName);
		    hex.transform.SetParent(region.transform);
		    }

		    // // // [Region] [Capital]
		    stack=new Stack(io.In.ReadLine());
		    string capitalName=stack.GetString();
		    GameObject capital=GameObject.Find(capitalName);
		    region.GetComponent<Region>().capital=capital.transform;

		    // put dice at capital
		    region.GetComponent<Region>().diceContainer.transform.position=region.GetComponent<Region>().capital.position;
		}
		}
		catch(System.Exception)
		{
		    Debug.Log("Map Error");
		}
		io.CloseFile();

	    }
	    else
	    {
		Debug.Log("Map Not Found");
	    }

	    initCoLoad.Next();
	    return;
	}

	if(initCoLoad.Is(2))
	{
	 //  [Load] [MoveToOcean] ;
	  // Move the rest to oceanContainer
	  for (int i = instance.hexContainer.childCount - 1; i >= 0; i--)
	  {
	      instance.hexContainer.GetChild(i).SetParent(instance.oceanContainer);
	  }
	    // In play the ocean hexes are hidden; the editor keeps them visible.
	    if(!instance.editing)
	    {
		instance.oceanContainer.gameObject.SetActive(false);
	    }
	    initCoLoad.Next();
	    return;

	}

	if(initCoLoad.Is(3))
	{
	    //   [SetBorders];
	    if(instance.editing)
	    {
	    // The editor refreshes its cards a frame later through QueueUpdate.
	    instance.doQueueUpdate=true;
	    UI.HideScreen(instance.StatusScreen, false);
	    }
	    MapManager.instance.SetBorders();
	    // Clearing loading here is what lets GameManager leave its LoadMap stage.
	    instance.loading=false;
	    initCoLoad.Next();
	    instance.doCoLoad=false;
	}

    }

    /// <summary>
    /// Moves every numbered hex back to hexContainer wherever it is, including the ocean, then
    /// destroys all regions and refreshes the cards.
    /// </summary>
    public void ClearRegions()
    {
	// move tiles back to hex container
	for (int i = 0; i < instance.maxHex; i++)
	{
	    string s="HexBase ("+i.ToString()+")";
	    GameObject go = GameObject.Find(s);
	    if(go!=null)
	    {
		go.transform.SetParent(instance.hexContainer);
	    }
	}
	// remove all regions
	GameObject[] regions=Region.GetAllRegions();
	for(int i=0; i<regions.Length; i++)
	{
	    Destroy(regions[i]);
	    regions[i]=null;
	}
	instance.UpdateRegions();
    }

    
}
