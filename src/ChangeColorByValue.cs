/*
 * Each frame, tints a UI image from minColor toward maxColor as its fill amount grows, using the
 * Image on the same object when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeColorByValue : MonoBehaviour
{
	public enum SelectedAxis
	{
		xAxis = 0,
		yAxis = 1,
		zAxis = 2
	}

	public Image image;

	public float minValue;

	public float maxValue = 1f;

	public SelectedAxis selectedAxis = SelectedAxis.zAxis;

	public Color minColor = Color.red;

	public Color maxColor = Color.green;

	private void Start()
	{
		if (image == null)
		{
			image = GetComponent<Image>();
		}
	}

	private void Update()
	{
		switch (selectedAxis)
		{
		case SelectedAxis.xAxis:
			// The fill is remapped into minValue–maxValue first, so fill 0.5 with 0 and 1 lands
			// halfway between the colours; every axis case computes the same colour.
			image.color = Color.Lerp(minColor, maxColor, Mathf.Lerp(minValue, maxValue, image.fillAmount));
			break;
		case SelectedAxis.yAxis:
			image.color = Color.Lerp(minColor, maxColor, Mathf.Lerp(minValue, maxValue, image.fillAmount));
			break;
		case SelectedAxis.zAxis:
			image.color = Color.Lerp(minColor, maxColor, Mathf.Lerp(minValue, maxValue, image.fillAmount));
			break;
		}
	}
}
