/*
 * Runs a weighing scale that shows one item, either a bucket or a weight block, and moves an arrow
 * to that item's weight point. An item arrives by being dragged onto dragArea, which passes its
 * interactWith name, or through init. Touching the shown item returns it to the inventory, moves
 * the arrow back to weightPoints[0] and re-enables the drag area. An item's weight is read from
 * its name: the third underscore-separated field must begin with a number followed by "kg".
 * IsComplete is always false, and getData returns the current item's name.
 */
using UnityEngine;

public class Scales : PuzzleBase
{
    /// <summary>
    /// Number of extra weight-point steps a bucket adds on top of the block it holds.
    /// </summary>
    public int BUCKET_WEIGHT = 2;
    public Transform arrow;
    public Transform[] weightPoints;
    public Sprite[] blocks;
    public Transform bucket;
    public SpriteRenderer blockContainer;

    public GameObject dragArea;

    string itemName;

    // Use this for initialization
    void Start()
    {       
        bucket.GetComponent<ApplyTrigger>().OnApply += OnTouchedToItem;
        blockContainer.GetComponent<ApplyTrigger>().OnApply += OnTouchedToItem;

        // Subscribes to every ApplyTrigger on the drag area, not just the first one.
        foreach (var trigger in dragArea.GetComponents<ApplyTrigger>())
        {
            trigger.OnApply += OnItemDrag;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    
    public override void init(object data)
    {
        if (data == null)
            return;
        // An item is already on the scale, so the drag area is switched off, just as it is after a
        // drop.
        dragArea.SetActive(false);
        showItem(data as string);
    }

    public override object getData()
    {
        return itemName;
    }
    public override bool IsComplete
    {
        get { return false; }
    }

    void OnTouchedToItem(InteractiveObjectLogic obj)
    {
        bucket.gameObject.SetActive(false);
        blockContainer.gameObject.SetActive(false);

        // A filled bucket comes back as two items: an empty bucket, and a block rebuilt from the
        // text from the first underscore onward. For example, "bucket_a_3kg" returns "bucketempty"
        // and "weightblock_a_3kg".
        if (itemName.StartsWith("bucket"))
        {
            Singleton<Inventory>.instance.addToInventory("bucketempty");
            if (itemName == "bucketempty")
                itemName = null;
            else
                itemName = "weightblock" + itemName.Substring(itemName.IndexOf("_"));
        }
        if (itemName != null)
        {
            Singleton<Inventory>.instance.addToInventory(itemName);
        }
        
        moveArrowTo(weightPoints[0]);
        dragArea.SetActive(true);
        // Clears the name so that getData reports an empty scale.
        itemName = null;
    }

    void OnItemDrag(InteractiveObjectLogic obj)
    {
        dragArea.SetActive(false);
        showItem(obj.interactWith);
    }

    void showItem(string name)
    {
        itemName = name;
        if (name.StartsWith("bucket"))
        {
            if (name == "bucketempty")
                showBucket(null);
            else
                showBucket(itemName);
        }
        else
        {
            showBlock(itemName);
        }        
    }
    void showBlock(string name)
    {
        bucket.gameObject.SetActive(false);
        blockContainer.gameObject.SetActive(true);
        // For example, "block_a_3kg" splits into "3kg", which gives weight 3, sprite blocks[2] and
        // arrow point weightPoints[3]. weight must be at least 1.
        string weightWithExtension = name.Split('_')[2];
        int weight = int.Parse(weightWithExtension.Substring(0, weightWithExtension.LastIndexOf("kg")));
        blockContainer.sprite = blocks[weight-1];
        moveArrowTo(weightPoints[weight]);
    }

    void showBucket(string name)
    {
        blockContainer.gameObject.SetActive(false);
        bucket.gameObject.SetActive(true);
        if (name != null)
        {
            string weightWithExtension = name.Split('_')[2];
            int weight = int.Parse(weightWithExtension.Substring(0, weightWithExtension.LastIndexOf("kg")));
            bucket.FindChild("blockRend").GetComponent<SpriteRenderer>().sprite = blocks[weight - 1];
            // For example, a bucket holding a 3 kg block uses weightPoints[3+2] = weightPoints[5].
            // An empty bucket uses weightPoints[2].
            moveArrowTo(weightPoints[weight+BUCKET_WEIGHT]);
        }
        else
        {
            bucket.FindChild("blockRend").GetComponent<SpriteRenderer>().sprite = null;
            moveArrowTo(weightPoints[BUCKET_WEIGHT]);
        }
    }
    void moveArrowTo(Transform tr)
    {        
        float distance = Vector3.Distance(tr.localPosition, arrow.localPosition);

        // The duration scales with the distance, so the arrow moves at the same speed however far
        // it has to go.
        CoolestTween.moveTo(arrow, tr.localPosition, distance*.5f, 
            new CTweenConfig().setLocal(true));
    }
}
