/*
 * Makes the UI widgets below a target widget follow that target's colour, alpha or grey level.
 * OnEnable walks every descendant transform, records each widget's current colour (and a label's
 * effect colour), and applies the target at once. Update then reapplies only when the target
 * colour differs from the one seen on the previous check. OnDisable writes the recorded colours
 * back, and calling OnEnable again, directly or through ForceUpdateColor, restores and then
 * re-collects the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自身のカラーを子ウィジェットに継承させる
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu( "NGUI/Custom/ColorInheritance" )]
public class NGUIColorInheritance : MonoBehaviour
{
    /// <summary>
    /// 継承させる親ウィジェットの指定
    /// </summary>
	public UIWidget target;
    /// <summary>
    /// 親ウィジェットのアルファ値のみを継承させるか
    /// </summary>
	public bool     inheritOnlyAlpha = false;
    /// <summary>
    /// 親ウィジェットのグレースケールを継承させるか
    /// </summary>
	public bool     inheritGrayScale = false;

	/// <summary>
    /// 継承させる子ウィジェットのリスト
    /// </summary>
	private List<ChildWidget> _children = null;
	/// <summary>
	/// Set only after a full collection in OnEnable; Update does nothing while it is false.
	/// </summary>
	private bool              _updateColor = false;
	/// <summary>
	/// Target colour from the previous check, compared in UpdateColor so that unchanged frames are
	/// skipped.
	/// </summary>
	private Color             _lastTargetCol;

    /// <summary>
    /// コンポーネントを有効にした時
    /// </summary>
	void OnEnable()
	{
		if( target == null )
		{
			return;
		}

		int childCount = transform.childCount;
		_updateColor = false;
		if( childCount == 0 )
		{
			// With no child transforms the component turns itself off and keeps whatever list it
			// already had.
			enabled = false;

			return;
		}

		if( _children == null )
		{
			_children = new List<ChildWidget>( childCount );
		}
		else
		{
			// Earlier entries get their captured colours back and are cleared before every
			// descendant is collected again.
			OnDisable();
			_children.Clear();
		}

		for( int i = 0; i < childCount; i++ )
		{
			AddChild( transform.GetChild( i ) );
		}

		_updateColor = true;
		enabled = true;

		// Recorded before the forced update, so the next Update sees no change unless the target
		// colour moves.
		_lastTargetCol = target.color;

		// カラー更新
		UpdateColor( true );
	}

	/// <summary>
    /// コンポーネントを無効にした時
    /// </summary>
	void OnDisable()
	{
		if( _children == null )
		{
			return;
		}

		// 子ウィジェットのカラーを元に戻させておく
		for( int i = 0; i < _children.Count; i++ )
		{
			if( _children[i]._widget != null )
			{
				_children[i]._widget.color = _children[i]._defaultCol;
			}

			if( _children[i]._label != null )
			{
				_children[i]._label.effectColor = _children[i]._labelCol;
			}
		}
	}

	/// <summary>
    /// フレーム毎の処理
    /// </summary>
	void Update()
	{
		if( _updateColor == false
		||  target == null
		||  target.enabled == false
		||  _children == null )
		{
			return;
		}

		// カラー更新
		UpdateColor( false );

		_lastTargetCol = target.color;
	}

	/// <summary>
    /// カラーを強制的に更新する(常時監視しないときはこれを事前に呼び出しておく必要がある)
    /// </summary>
	public void ForceUpdateColor()
	{
		OnEnable();
	}

	/// <summary>
    /// カラー更新
    /// </summary>
	/// <param name="force">強制更新させるか</param>
	private void UpdateColor( bool force )
	{
		// 色に変化がなければ処理しない
		if( force == false
		&&  target.color == _lastTargetCol )
		{
			return;
		}

		// Entries whose widget is destroyed or disabled keep their current colour.
		for( int i = 0; i < _children.Count; i++ )
		{
			if( _children[i]._widget == null
			||  _children[i]._widget.enabled == false )
			{
				continue;
			}

			// Alpha-only mode wins over grey-scale mode when both flags are set.
			if( inheritOnlyAlpha )
			{
				// アルファ値のみ継承
				_children[i]._widget.alpha = target.alpha;

				continue;
			}

			if( inheritGrayScale )
			{
				// The recorded colours are scaled and their alpha is kept. For example, a pure red
				// target has a grayscale of 0.299, so a recorded white child becomes (0.299,
				// 0.299, 0.299) with its own alpha.
				float grayScale = target.color.grayscale;
				Color col = _children[i]._defaultCol;
				col.r *= grayScale;
				col.g *= grayScale;
				col.b *= grayScale;

				_children[i]._widget.color = col;

				if( _children[i]._label != null )
				{
					col = _children[i]._labelCol;

					col.r *= grayScale;
					col.g *= grayScale;
					col.b *= grayScale;
					_children[i]._label.effectColor = col;
				}

				continue;
			}

			// Plain mode copies the whole target colour, alpha included, and leaves label effect
			// colours untouched.
			_children[i]._widget.color = target.color;
		}
	}
	
	/// <summary>
    /// 子Widgetの追加
    /// </summary>
	/// <param name="child">追加する子</param>
	public void AddChild( Transform child )
	{
		UIWidget widget = child.GetComponent<UIWidget>();
		// The target itself is skipped even when it sits below this object. Before OnEnable
		// creates the list nothing is recorded, but the recursion still runs.
		if( widget != null 
		&&  widget != target
		&& _children != null )
		{
			// 親ウィジェット以外が対象
			_children.Add( new ChildWidget( widget, widget.color ) );
		}

		// Recursion reaches every depth, so grandchildren are collected as well.
		int childCount = child.childCount;
		for( int i = 0; i < childCount; i++ )
		{
			AddChild( child.GetChild( i ) );
		}
	}

	/// <summary>
    /// 子Widgetの更新
    /// </summary>
	/// <param name="widget">更新するWidget</param>
	public void UpdateChild( UIWidget widget )
	{
		if( _children != null )
		{
			// 親ウィジェットの更新
			List<ChildWidget> findList = _children.FindAll( ( ChildWidget a ) =>
			{
				return a._widget == widget;
			} );

			foreach( var n in findList )
			{
				// Only the recorded colour changes, so OnDisable and grey-scale updates then use
				// white for every entry holding this widget.
				n._defaultCol = Color.white; // 親ウィジェットは基本白で統一
			}
		}
	}

    /// <summary>
    /// 子ウィジェットの構造体
    /// </summary>
	private class ChildWidget
	{
        /// <summary>
        /// UIWidget
        /// </summary>
		public UIWidget _widget;
        /// <summary>
        /// UILabel
        /// </summary>
		public UILabel  _label;

        /// <summary>
        /// 初期化時のカラー
        /// </summary>
		public Color _defaultCol;
        /// <summary>
        /// 初期化時のラベルカラー
        /// </summary>
		public Color _labelCol;

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public ChildWidget( UIWidget widget, Color defaultCol )
		{
			_widget = widget;
			_defaultCol = defaultCol;

			// The label is looked up on the widget's own game object. Without a label, white is
			// stored but never read.
			_label = widget.gameObject.GetComponent<UILabel>();
			if( _label != null )
			{
				_labelCol = _label.effectColor;
			}
			else
			{
				_labelCol = Color.white;
			}
		}
	}
}
