/*
 * Gives the inspector three Odin buttons that run helper code for testing. The first logs the
 * result of a string extension applied to a literal. The second draws 100 weighted indices and
 * logs a label for each one. The third asks the GameController singleton to shake the camera with
 * fixed parameters. The serialized fields and the empty Unity callbacks are not read by any of
 * these methods.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[DisallowMultipleComponent]
public class Demo : MonoBehaviour {
	[SerializeField] private bool _testBool;							// 存储布尔值的字段
	[SerializeField] private int _testInt;								// 存储整型值的字段
	[SerializeField] private float _testFloat;							// 存储浮点值的字段
	[SerializeField] private string _testString;						// 存储字符串的字段
	[SerializeField] private Vector2 _testVector2;						// 存储二维向量的字段
	[SerializeField] private Vector3 _testVector3;						// 存储三维向量的字段
	[SerializeField] private GameObject _testGameObject;				// 存储游戏对象的字段
	[SerializeField] private GameObject _testPrefab;					// 存储预制体的字段
	[SerializeField] private Transform _testTransform;					// 存储变换组件的字段
	[SerializeField] private RectTransform _testRectTransform;			// 存储矩形变换组件的字段
	[SerializeField] private Image _testImage;							// 存储图像组件的字段
	[SerializeField] private Button _testButton;						// 存储按钮组件的字段
	[SerializeField] private ScrollRect _testScrollRect;				// 存储滚动区域组件的字段
	[SerializeField] private Scrollbar _testScrollbar;					// 存储滚动条组件的字段
	[SerializeField] private Slider _testSlider;						// 存储滑块组件的字段
	[SerializeField] private TextMeshProUGUI _testTextMeshProUGUI;		// 存储TextMeshPro文本组件的字段

	private void Awake() {												// 在对象被加载时调用的方法
	}

	private void Start() {                                              // 在第一帧更新之前被调用的方法
	}

	private void Update() {                                             // 每帧都会调用的方法
	}

	/// <summary>
	/// DisableInEditorMode keeps the button greyed out until play mode, so the helpers and
	/// singletons are only called while the scene is running. Button adds the method to the
	/// inspector under the given label.
	/// </summary>
	[DisableInEditorMode][Button("First Demo Method")] public void FirstDemoMethod() {
		string test = "demoooo";                                        // 测试用的字符串变量
		test = test.RemoveEverythingAfterFirst("o");                    // 调用扩展方法RemoveEverythingAfterFirst，并将结果存储在test中
		Debug.Log(test);                                                // 在控制台打印test的值
	}

	[DisableInEditorMode][Button("Second Demo Method")] public void SecondDemoMethod() {
		// The weights add up to 1.0 (0.58 + 0.36 + 0.06). Each returned index is matched against
		// 0, 1 and 2 only, so a value outside that range logs nothing.
		float[] probabilities = new float[]{ 0.58f, 0.36f, 0.06f };     // 测试用的概率数组

		// Each pass draws independently, so the 100 log lines show how the returned indices are
		// spread across the three weights.
		for (int i = 0; i < 100; i++) {                                 // 执行100次循环
			int selectedWeight = RandomExtension.FitnessProportionateSelection(probabilities); // 调用RandomExtension的FitnessProportionateSelection方法，并将结果存储在selectedWeight中

			if (selectedWeight == 0) {                                  // 如果selectedWeight的值为0
				Debug.Log("Weak Enemy");                                // 在控制台打印"Weak Enemy"
			} else if (selectedWeight == 1) {                           // 如果selectedWeight的值为1
				Debug.Log("Medium Enemy");                              // 在控制台打印"Medium Enemy"
			} else if (selectedWeight == 2) {                           // 如果selectedWeight的值为2
				Debug.Log("Hard Enemy");                                // 在控制台打印"Hard Enemy"
			}
		}
	}

	[DisableInEditorMode][Button("Third Demo Method")] public void ThirdDemoMethod() {
		// These literal values are passed in this order straight to ShakeCamera. Changing the
		// shake means editing them here.
		float duration = 0.3f;                                          // 震动持续时间
		float strength = 0.25f;                                         // 震动强度
		int vibrato = 15;                                               // 震动频率
		float randomness = 90f;                                         // 震动随机性

		GameController.Instance.ShakeCamera(duration, strength, vibrato, randomness);    // 调用GameController单例的ShakeCamera方法，使相机震动
	}
}
