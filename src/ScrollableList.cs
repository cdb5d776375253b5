/*
 * Fills a UI container with itemCount copies of itemPrefab in a grid of columnCount columns and
 * sizes the container to fit every row. Each cell is as wide as the container divided by the
 * column count, and the prefab's aspect ratio sets the cell height.
 */
using UnityEngine;

public class ScrollableList : MonoBehaviour

{
    public GameObject itemPrefab;
    public int itemCount = 10;
    public int columnCount = 1;

    private void Start() {
        RectTransform rowRectTransform = itemPrefab.GetComponent<RectTransform>();
        RectTransform containerRectTransform = gameObject.GetComponent<RectTransform>();

        //calculate the width and height of each child item.
        float width = containerRectTransform.rect.width / columnCount;
        // A 400-wide container with 2 columns and a 100 × 50 prefab gives cells 200 wide and 100
        // high.
        float ratio = width / rowRectTransform.rect.width;
        float height = rowRectTransform.rect.height * ratio;
        // Rows round up: 5 items in 2 columns give 3 rows.
        int rowCount = itemCount / columnCount;
        if (itemCount % columnCount > 0) {
            rowCount++;
        }


        //adjust the height of the container so that it will just barely fit all its children
        float scrollHeight = height * rowCount;
        containerRectTransform.offsetMin = new Vector2(containerRectTransform.offsetMin.x, -scrollHeight / 2);
        containerRectTransform.offsetMax = new Vector2(containerRectTransform.offsetMax.x, scrollHeight / 2);

        int j = 0;
        for (int i = 0; i < itemCount; i++) {
            //this is used instead of a double for loop because itemCount may not fit perfectly into the rows/column view
            if (i % columnCount == 0)
                j++;

            //create a new item, name it, and set the parent
            GameObject newItem = Instantiate(itemPrefab);
            newItem.name = gameObject.name + " item at (" + i + "," + j + ")";
            newItem.transform.SetParent(gameObject.transform, false);

            RectTransform rectTransform = newItem.GetComponent<RectTransform>();

            float x = -containerRectTransform.rect.width / 2 + width * (i % columnCount);
            // j is raised before it is used, so the first row has j = 1 and its bottom edge sits
            // one cell height below the container's top.
            float y = containerRectTransform.rect.height / 2 - height * j;

            rectTransform.offsetMin = new Vector2(x, y);

            // offsetMax is offsetMin plus one cell, so each item spans exactly one cell.
            x = rectTransform.offsetMin.x + width;
            y = rectTransform.offsetMin.y + height;
            rectTransform.offsetMax = new Vector2(x, y);
        }
    }
}
