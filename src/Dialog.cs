/*
 * Drives a scripted conversation read from an XML text asset. Each <dialog> element is one line,
 * and its attributes pick a named DialogState for character and camera placement, the speaker, the
 * localized text, the voice, sounds, facial animations and whether the line advances on a timer.
 * Awake gathers the child DialogState components and their names in hierarchy order and loads the
 * document, so stateNames[i] and _states[i] describe the same state. DialogStart opens the dialog
 * panel or the subtitles, hooks their next-line signal to DialogButtonPressEvent and shows the
 * first line. Each later press, or the line timer, shows _currentDialog and moves it to the next
 * sibling; when no line is left, the UI closes, the original camera returns and OnDialogFinish is
 * raised.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Controls the subtitles and animations in a conversational script.
/// </summary>
public class Dialog : MonoBehaviour
{
    /// <summary>
    /// Default font size for the subtitles.
    /// </summary>
    private const int FONT_SIZE = 20;

    /// <summary>
    /// Parameterless callback type shared by OnDialogBegin and OnDialogFinish.
    /// </summary>
    public delegate void DialogStatusDelegate();

    /// <summary>
    /// Occurs at conversation start.
    /// </summary>
    public DialogStatusDelegate OnDialogBegin;

    /// <summary>
    /// Occurs at conversation end.
    /// </summary>
    public DialogStatusDelegate OnDialogFinish;

    /// <summary>
    /// Awake sets this to false before anything else, so a value saved in the inspector does not
    /// carry into play.
    /// </summary>
    public bool _testing;
    /// <summary>
    /// Name of the XML text asset that SetDocument loads from the Conversations path of a Resources
    /// folder.
    /// </summary>
    public string file;
    /// <summary>
    /// The conversation states.
    /// </summary>
    [SerializeField]
    private DialogState[] _states;

    /// <summary>
    /// The lines tested.
    /// </summary>
    [SerializeField]
    private bool[] _lines;

    /// <summary>
    /// List of the state names.
    /// </summary>
    public List<string> stateNames;

    /// <summary>
    /// Black bars UI.
    /// </summary>
    public GameObject blackbars;

    /// <summary>
    /// Inventory UI.
    /// </summary>
    public GameObject inventory;

    /// <summary>
    /// The subtitles controller.
    /// </summary>
    public SubtitlesController subtitlesController;

    /// <summary>
    /// The conversation controller.
    /// </summary>
    public ConversationController conversationController;

    /// <summary>
    /// XML document containing the dialog information.
    /// </summary>
    private XmlDocument _document;

    /// <summary>
    /// The conversation button.
    /// </summary>
    private Button _dialogButton;

    /// <summary>
    /// Current dialog.
    /// </summary>
    private XmlNode _currentDialog;

    /// <summary>
    /// The localized text, if any.
    /// </summary>
    private XmlAttributeCollection _localizedAttributes;

    /// <summary>
    /// Indicates if the camera position for a certain dialog was reached.
    /// </summary>
    private bool _cameraInPosition;

    /// <summary>
    /// The main camera transform.
    /// </summary>
    private Transform _mainCameraTransform;

    /// <summary>
    /// The original camera position.
    /// </summary>
    private Vector3 _originalCameraPosition;

    /// <summary>
    /// The original camera rotation.
    /// </summary>
    private Quaternion _originalCameraRotation;

    /// <summary>
    /// Conversation style: 0 - DialogPanel | 1 - Subtitles.
    /// </summary>
    private int style;

    /// <summary>
    /// Indicates whether the line is forcibly activated after a timeout.
    /// </summary>
    private bool _usingTime;

    /// <summary>
    /// The camera that was main before the first state camera took over. It is disabled while a
    /// state camera shows and is re-enabled and retagged MainCamera by RecoverCameraPosition. Once
    /// set it is kept, so later conversations return to the same camera.
    /// </summary>
    private Camera _LastCamera;
    /// <summary>
    /// The state camera showing the current line; SetCameraPosition disables and untags it before
    /// switching to the next state's camera.
    /// </summary>
    private Camera _CurrentCamera;

    /// <summary>
    /// Check for a repeated line.
    /// </summary>
    private int _lastLineActive = -1;

    /// <summary>
    /// Sets a line to be ativated.
    /// </summary>
    private int _lineToActive = -1;

    /// <summary>
    /// The name of the state to be tested.
    /// </summary>
    public string _stateToTest = string.Empty;

    /// <summary>
    /// The character that is currently talking: Amy, Dad, Mom, Grandpa.
    /// </summary>
    private string _currentDialogCharacter = "Amy";

    /// <summary>
    /// Gets the conversation states.
    /// </summary>
    /// <value>The states.</value>
    public DialogState[] States
    {
        // Returns the array itself rather than a copy, so a caller that replaces elements changes
        // this component's states.
        get { return _states; }
    }

    /// <summary>
    /// Gets the status for every conversational line.
    /// </summary>
    /// <value>The lines.</value>
    public bool[] Lines
    {
        // Returns the array itself, so writes by a caller go straight into the per-line flags that
        // Awake resets.
        get { return _lines; }
    }

    /// <summary>
    /// Unity event cycle. Called when the script instance is first loaded.
    /// </summary>
    private void Awake()
    {
        _testing = false;
        // The reset below runs only when test flags exist and a document is already loaded; it
        // undoes a previous test run before the states are gathered again.
        if (_lines != null)
        {
            int index = 0;
            if (_lines.Length > 0)
            {
                if (_document != null)
                {
                    // Flag i belongs to the i-th <dialog> element in document order, so _lines
                    // must not be longer than the number of dialog elements. A state name missing
                    // from stateNames gives -1, and that line's state is left alone.
                    for (int i = 0; i < _lines.Length; i++)
                    {
                        _lines[i] = false;
                        index = stateNames.IndexOf (_document.GetElementsByTagName ("dialog") [i].Attributes.GetNamedItem ("state").InnerXml);
                        if (index >= 0 && index < _states.Length)
                            _states [index].DeactivateTest ();
                    }
                    _stateToTest = string.Empty;
                    if (inventory != null)
                    {
                        inventory.gameObject.SetActive (true);
                    }
                    // Clearing stateNames and nulling _states lets the gathering below rebuild
                    // both lists in matching order.
                    stateNames.Clear ();

                    _lines = null;
                    _states = null;
                    // With subtitlesController set to null after a reset, the SetText call below
                    // is skipped.
                    subtitlesController = null;
                    conversationController = null;
                }
            }
        }

        // Blanks any subtitle text left on screen before a conversation starts.
        if (subtitlesController != null) {
            subtitlesController.SetText (string.Empty, 14);
        }
        // GetComponentsInChildren includes this GameObject and, by default, only active objects,
        // in hierarchy order. The names are appended in that same order, so an index found in
        // stateNames can be used on _states. This pairing holds when stateNames starts empty, as
        // it does after the reset above.
        _states = GetComponentsInChildren<DialogState> ();
        if (_states != null)
        {
            foreach(DialogState state in _states)
                stateNames.Add(state.stateName);
        }

        // The document has to be loaded before DialogStart or DialogForcedStart, because both read
        // its first <dialog> element.
        SetDocument ();
    }

    /// <summary>
    /// Sets the document from the .xml file.
    /// </summary>
    /// <returns><c>true</c> if document was set, else <c>false</c>.</returns>
    private bool SetDocument()
    {
        _document = new XmlDocument();
        // A null resolver keeps the parser from fetching external resources, such as DTDs or
        // entities, that the XML names.
        _document.XmlResolver = null;

        // The path is relative to a Resources folder and has no extension. For file = "Kitchen",
        // the asset at Conversations/Kitchen is read.
        string xmlFile = Resources.Load<TextAsset>("Conversations/" + file).text;
        try
        {
            _document.LoadXml (xmlFile);
            return true;
        }
        catch (FileNotFoundException)
        {
            Debug.Log("File not found");
            return false;
        }
    }

    /// <summary>
    /// Starts the dialog with the chosen style.
    /// </summary>
    /// <param name="newStyle">New style.</param>
	public void DialogStart(int newStyle = 0)
    {
        // Values above 1 fall back to the panel style, so 2 gives 0 and 1 gives subtitles. Only 0
        // selects the panel below, so any other stored value, a negative one included, takes the
        // subtitles path.
        if (newStyle > 1) {
            style = 0;
        } else {
            style = newStyle;
        }

        // GetElementsByTagName searches the whole document in document order, so this is the first
        // <dialog> wherever it sits.
        _currentDialog = _document.GetElementsByTagName("dialog") [0];

        if (style == 0) {
            DialogPanelController.Activate ();
            if(DialogButtonController.Current != null)
            {
                _dialogButton = DialogButtonController.Current.Activate();
                // Listeners left from an earlier conversation are removed first, so a click runs
                // DialogButtonPressEvent once.
                _dialogButton.onClick.RemoveAllListeners ();
                _dialogButton.onClick.AddListener(() => {
                    DialogButtonPressEvent();
                });
            }
        } else {
            SubtitlesController.Instance.Activate ();
            // The handler removes itself when the conversation ends or reaches end_game, so
            // starting again does not stack handlers.
            SubtitlesController.Instance.goToNextLine += DialogButtonPressEvent;
        }

        // Shows the first line at once instead of waiting for a press; that call also moves
        // _currentDialog on to the second line.
        DialogButtonPressEvent ();
    }

    /// <summary>
    /// Starts the dialog forcibly.
    /// </summary>
    public void DialogForcedStart()
    {
        // Places the characters and the camera for the first line without showing text, playing
        // sound or opening UI, and without advancing _currentDialog.
        _currentDialog = _document.GetElementsByTagName("dialog") [0];

        SetActorsPosition ();
        SetCameraPosition ();
    }

    /// <summary>
    /// Stops the dialog forcibly.
    /// </summary>
    public void DialogForcedFinish()
    {
        // As on a press, the line's timer and the characters' follow loops stop here.
        StopAllCoroutines ();
        _currentDialog = null;
        _localizedAttributes = null;

        // Closes whichever UI DialogStart opened, based on the style it saved.
        if (style == 0) {
            DialogPanelController.Deactivate ();
        } else {
            SubtitlesController.Instance.goToNextLine -= DialogButtonPressEvent;
            SubtitlesController.Instance.Deactivate ();
        }

        // Unlike the normal end reached through DialogButtonPressEvent, a forced finish also plays
        // "Default" on all four characters, so every character transform in ConversationController
        // must be set.
        ResetCharacterExpressionsToDefault ();
        RecoverCameraPosition();

        if (OnDialogFinish != null)
        {
            OnDialogFinish ();
        }
    }

    /// <summary>
    /// Main logic in the dialog event cycle.
    /// </summary>
    private void DialogButtonPressEvent()
    {
        // Cancels the previous line's timer and character follow loops. A press during a timed
        // line therefore advances only once, and the old position animations stop steering the
        // characters.
        StopAllCoroutines ();

        // A null line means the previous call moved past the last <dialog>, so this call closes
        // the conversation.
        if (_currentDialog == null) {
            if (style == 0) {
                DialogPanelController.Deactivate ();
                if (_dialogButton != null) {
                    _dialogButton.gameObject.SetActive (false);
                }
            } else {
                SubtitlesController.Instance.goToNextLine -= DialogButtonPressEvent;
                SubtitlesController.Instance.Deactivate ();
            }

            // The original camera comes back before OnDialogFinish runs, so listeners see the
            // scene camera active again.
            RecoverCameraPosition ();
            if (OnDialogFinish != null) {
                OnDialogFinish ();
            }

            _currentDialog = null;
            _localizedAttributes = null;

        } else {
            // The attribute only has to be present: an end_game with any value, even an empty one,
            // ends the game here, and _currentDialog is not advanced.
            if (_currentDialog.Attributes.GetNamedItem ("end_game") != null) {
                SubtitlesController.Instance.goToNextLine -= DialogButtonPressEvent;
                EndGame ();

            } else {
                // Cleared on each line so that a line without a key does not reuse the previous
                // line's localized attributes. Such a line shows empty text at the default size of
                // 20.
                _localizedAttributes = null;
                string dialogText = string.Empty;
                int fontSize = FONT_SIZE;

                if (_currentDialog.Attributes.GetNamedItem ("key") != null) {
                    // The localized entry must have a text attribute. Its font_size is optional
                    // and, when present, must be an integer string; for example "24" gives a font
                    // size of 24.
                    _localizedAttributes = LocalizationManager.Instance.GetLocalizedText (_currentDialog.Attributes.GetNamedItem ("key").InnerXml);
                    dialogText = _localizedAttributes.GetNamedItem ("text").InnerXml;

                    if (_localizedAttributes.GetNamedItem ("font_size") != null) {
                        fontSize = int.Parse (_localizedAttributes.GetNamedItem ("font_size").InnerXml);
                    }
                }

                // The index can be -1 when the state name is unknown; the position animations below
                // are then skipped.
                int index = stateNames.IndexOf (_currentDialog.Attributes.GetNamedItem ("state").InnerXml);

                // The order on each line is: place the characters, start the facial animations and
                // sounds, show the text, then run the position and camera animations.
                SetActorsPosition ();
                SetAnimations ();
                StartSounds ();

                if (style == 0) {
                    DialogPanelController.SetHintText (dialogText, Color.white);
                } else {
                    // In subtitle style the character attribute is required. Mom, Grandpa and Dad
                    // get their own colours, and every other value, Amy included, gets Amy's
                    // colour.
                    if (_currentDialog.Attributes.GetNamedItem ("character").InnerXml.Equals ("Mom")) {
                        SubtitlesController.Instance.SetColor (ConversationController.Instance.motherDialogColor);
                    } else if (_currentDialog.Attributes.GetNamedItem ("character").InnerXml.Equals ("Grandpa")) {
                        SubtitlesController.Instance.SetColor (ConversationController.Instance.grandpaDialogColor);
                    } else if (_currentDialog.Attributes.GetNamedItem ("character").InnerXml.Equals ("Dad")) {
                        SubtitlesController.Instance.SetColor (ConversationController.Instance.fatherDialogColor);
                    } else {
                        SubtitlesController.Instance.SetColor (ConversationController.Instance.amyDialogColor);
                    }

                    SubtitlesController.Instance.SetAnimatedText (dialogText, fontSize);
                }

                // Each of the four blocks below needs a known state and a non-empty clip name. The
                // clip plays on the Animation found on the state's position transform or one of
                // its parents. The follow coroutine then copies that moving transform onto the
                // character every frame, overriding SetActorsPosition, until the next press stops
                // all coroutines. An exception while the clip is set up lands in the catch and is
                // only logged.
                if (index >= 0 && _currentDialog.Attributes.GetNamedItem ("position_father_animation") != null && !_currentDialog.Attributes.GetNamedItem ("position_father_animation").InnerXml.Equals (string.Empty)) {
                    Animation animation = _states [index].fatherPosition.gameObject.GetComponentInParent<Animation>();
                    try
				    	{
					    	animation.clip = animation.GetClip (_currentDialog.Attributes.GetNamedItem ("position_father_animation").InnerXml);
						    animation.Play ();
						    StartCoroutine (UpdateCharacterPosition (_states [index].fatherPosition, ConversationController.Instance.fatherTransform));
					    } catch {
						    Debug.Log ("Not animation clip named " + _currentDialog.Attributes.GetNamedItem ("position_father_animation").InnerXml);
					    }
				}

                if (index >= 0 && _currentDialog.Attributes.GetNamedItem ("position_mother_animation") != null && !_currentDialog.Attributes.GetNamedItem ("position_mother_animation").InnerXml.Equals (string.Empty)) {
                    Animation animation = _states [index].motherPosition.gameObject.GetComponentInParent<Animation>();
                    try
				    	{
					    	animation.clip = animation.GetClip (_currentDialog.Attributes.GetNamedItem ("position_mother_animation").InnerXml);
						    animation.Play ();
						    StartCoroutine (UpdateCharacterPosition (_states [index].motherPosition, ConversationController.Instance.motherTransform));
					    } catch {
						    Debug.Log ("Not animation clip named " + _currentDialog.Attributes.GetNamedItem ("position_mother_animation").InnerXml);
					    }
				}

                if (index >= 0 && _currentDialog.Attributes.GetNamedItem ("position_grandpa_animation") != null && !_currentDialog.Attributes.GetNamedItem ("position_grandpa_animation").InnerXml.Equals (string.Empty)) {
                    Animation animation = _states [index].grandpaPosition.gameObject.GetComponentInParent<Animation>();
                    try
				    	{
					    	animation.clip = animation.GetClip (_currentDialog.Attributes.GetNamedItem ("position_grandpa_animation").InnerXml);
						    animation.Play ();
						    StartCoroutine (UpdateCharacterPosition (_states [index].grandpaPosition, ConversationController.Instance.grandpaTransform));
					    } catch {
						    Debug.Log ("Not animation clip named " + _currentDialog.Attributes.GetNamedItem ("position_grandpa_animation").InnerXml);
					    }
				}

                // For Amy, the follow loop sets the transform directly each frame, on top of the
                // NavMesh move that SetActorsPosition started.
                if (index >= 0 && _currentDialog.Attributes.GetNamedItem ("position_amy_animation") != null && !_currentDialog.Attributes.GetNamedItem ("position_amy_animation").InnerXml.Equals (string.Empty)) {
                    Animation animation = _states [index].amyPosition.gameObject.GetComponentInParent<Animation>();
                    try
				    	{
					    	animation.clip = animation.GetClip (_currentDialog.Attributes.GetNamedItem ("position_amy_animation").InnerXml);
						    animation.Play ();
						    StartCoroutine (UpdateCharacterPosition (_states [index].amyPosition, ConversationController.Instance.amyTransform));
					    } catch {
						    Debug.Log ("Not animation clip named " + _currentDialog.Attributes.GetNamedItem ("position_amy_animation").InnerXml);
					    }
				}

                // The camera switch comes after the position animations and before the camera
                // animation, which is looked up on the camera chosen here.
                SetCameraPosition ();

                if (_currentDialog.Attributes.GetNamedItem ("camera_animation") != null && !_currentDialog.Attributes.GetNamedItem ("camera_animation").InnerXml.Equals (string.Empty)) {
                    // The Animation is searched from the current state camera upward, so the
                    // camera clip moves that camera's rig, not the original camera.
                    Animation animation = _CurrentCamera.gameObject.GetComponentInParent<Animation>();
                    try
				    	{
					    	animation.clip = animation.GetClip (_currentDialog.Attributes.GetNamedItem ("camera_animation").InnerXml);
						    animation.Play ();
					    } catch {
						    Debug.Log ("Not animation clip named " + _currentDialog.Attributes.GetNamedItem ("camera_animation").InnerXml);
					    }
				}

                if (_currentDialog.Attributes.GetNamedItem ("vo") != null && !_currentDialog.Attributes.GetNamedItem ("vo").InnerXml.Equals (string.Empty)) {
                    string clipName = _currentDialog.Attributes.GetNamedItem ("vo").InnerXml;
                    string character = _currentDialog.Attributes.GetNamedItem ("character").InnerXml;
                    // Contains is a case-sensitive substring test. A vo of "amy_default_2" plays a
                    // random talk line for the speaker, while "Default" is played as a specific
                    // clip of that name. The character attribute is required whenever vo is set.
                    if (clipName.Contains ("default")) {
                        AudioManager.Instance.PlayRandomTalk (character);
                    } else {
                        AudioManager.Instance.PlaySpecificTalk (clipName);
                    }
                }

                try
			    	{
				    	// A missing or unparsable skip or time attribute lands in the catch and
				    	// leaves the line manual, with the next button enabled; so does a skip of
				    	// true.
				    	bool autoSkip = bool.Parse (_currentDialog.Attributes.GetNamedItem ("skip").InnerXml);
					    if (!autoSkip)
				    	{
					    	// For example, skip="false" with time="3.5" starts a 3.5 second timer
					    	// and disables the next button, while time="0" leaves the line waiting
					    	// for a press.
					    	float timeActive = float.Parse (_currentDialog.Attributes.GetNamedItem ("time").InnerXml);
						    if (timeActive > 0) {
							    _usingTime = true;
							    StartCoroutine (ControlLineTime (timeActive));
							    // The SubtitlesController next button is set in either style, so
							    // that instance has to exist even when the panel is used.
							    SubtitlesController.Instance.nextButton.interactable = false;
						    } else {
							    _usingTime = false;
							    SubtitlesController.Instance.nextButton.interactable = true;
						    }
					    } else {
						    _usingTime = false;
						    SubtitlesController.Instance.nextButton.interactable = true;
					    }

				    } catch {
					    _usingTime = false;
					    SubtitlesController.Instance.nextButton.interactable = true;
				    }

                // Advances to the next <dialog>, past any comment, before the next press; after the
                // last line this becomes null and the next call ends the conversation.
                _currentDialog = _currentDialog.SelectSingleNode ("following-sibling::dialog");
            }
        }
    }

    /// <summary>
    /// Sets the actors position according to the dialog states.
    /// </summary>
    private void SetActorsPosition()
    {
        // The state must be named in stateNames; IndexOf returns the first match, and that
        // position also addresses _states.
        if (stateNames.Contains (_currentDialog.Attributes.GetNamedItem ("state").InnerXml))
        {
            int index = stateNames.IndexOf (_currentDialog.Attributes.GetNamedItem ("state").InnerXml);

            // Amy is not teleported: her movement is stopped, she is turned to the target rotation
            // and then sent there through NavMeshNavigation. The other three are placed and turned
            // at once, and switched on if they are inactive.
            if (ConversationController.Instance.amyTransform != null && _states [index].amyPosition != null) {
                NavMeshNavigation.Instance.StopMovement ();
                ConversationController.Instance.amyTransform.rotation = _states [index].amyPosition.rotation;
                NavMeshNavigation.Instance.Move (_states [index].amyPosition.position);
            }

            if (ConversationController.Instance.grandpaTransform != null && _states [index].grandpaPosition != null) {
                ConversationController.Instance.grandpaTransform.position = _states [index].grandpaPosition.position;
                ConversationController.Instance.grandpaTransform.rotation = _states [index].grandpaPosition.rotation;
                GameObject grandpaObject = ConversationController.Instance.grandpaTransform.gameObject;
                if (!grandpaObject.activeSelf) {
                    grandpaObject.SetActive (true);
                }
            }
            if (ConversationController.Instance.fatherTransform != null && _states [index].fatherPosition != null) {
                ConversationController.Instance.fatherTransform.position = _states [index].fatherPosition.position;
                ConversationController.Instance.fatherTransform.rotation = _states [index].fatherPosition.rotation;
                GameObject fatherObject = ConversationController.Instance.fatherTransform.gameObject;
                if (!fatherObject.activeSelf) {
                    fatherObject.SetActive (true);
                }
            }
            if (ConversationController.Instance.motherTransform != null && _states [index].motherPosition != null) {
                ConversationController.Instance.motherTransform.position = _states [index].motherPosition.position;
                ConversationController.Instance.motherTransform.rotation = _states [index].motherPosition.rotation;
                GameObject motherObject = ConversationController.Instance.motherTransform.gameObject;
                if (!motherObject.activeSelf) {
                    motherObject.SetActive (true);
                }
            }
        }
        else
            Debug.Log(_currentDialog.Attributes.Item(2).InnerXml);
    }

    /// <summary>
    /// Starts the sounds.
    /// </summary>
    private void StartSounds()
    {
        // Only the <sounds> children of the line are read. Each entry with a non-empty name needs
        // an action attribute, where "play" starts the named audio and any other value stops it.
        foreach (XmlNode dialog in _currentDialog.ChildNodes)
        {
            if (dialog.Name == "sounds")
            {
                foreach (XmlNode sound in dialog.ChildNodes)
                {
                    if (sound.Attributes.GetNamedItem ("name") != null && !sound.Attributes.GetNamedItem ("name").InnerXml.Equals (string.Empty)) {
                        if (sound.Attributes.GetNamedItem ("action").InnerXml.Equals ("play")) {
                            AudioManager.Instance.PlayAudio (sound.Attributes.GetNamedItem ("name").InnerXml, false, false, 0.5f);
                        } else {
                            AudioManager.Instance.StopAudio (sound.Attributes.GetNamedItem ("name").InnerXml);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the character emotions animations.
    /// </summary>
    private void SetAnimations()
    {
        // Each child of <animations> names a character and an anim, and the anim goes to that
        // character's AnimatorControllerMask.StartAnimation. That method sets the trigger and the
        // emotion texture offset for every animator layer not already in that state. Unknown
        // character names are skipped, and _currentDialogCharacter ends up as the last character
        // handled.
        foreach (XmlNode dialog in _currentDialog.ChildNodes) {
            if (dialog.Name == "animations") {
                foreach (XmlNode animation in dialog.ChildNodes) {
                    switch (animation.Attributes.GetNamedItem ("character").InnerXml) {
                        case "Amy":
                            _currentDialogCharacter = "Amy";
                            ConversationController.Instance.amyTransform.GetComponent<AnimatorControllerMask>().StartAnimation(animation.Attributes.GetNamedItem ("anim").InnerXml);
                            break;

                        case "Dad":
                            _currentDialogCharacter = "Dad";
                            ConversationController.Instance.fatherTransform.GetComponent<AnimatorControllerMask>().StartAnimation(animation.Attributes.GetNamedItem ("anim").InnerXml);
                            break;

                        case "Mom":
                            _currentDialogCharacter = "Mom";
                            ConversationController.Instance.motherTransform.GetComponent<AnimatorControllerMask>().StartAnimation(animation.Attributes.GetNamedItem ("anim").InnerXml);
                            break;

                        case "Grandpa":
                            _currentDialogCharacter = "Grandpa";
                            ConversationController.Instance.grandpaTransform.GetComponent<AnimatorControllerMask>().StartAnimation(animation.Attributes.GetNamedItem ("anim").InnerXml);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the conversation camera position according to dialog states.
    /// </summary>
    private void SetCameraPosition()
    {
        // Camera.main returns only an enabled camera tagged MainCamera, and the original camera is
        // untagged below. _LastCamera keeps this method working after the original has been
        // swapped out.
        if (Camera.main != null || _LastCamera != null) {
            int index = stateNames.IndexOf (_currentDialog.Attributes.GetNamedItem ("state").InnerXml);

            // An unknown state leaves the camera that is showing unchanged.
            if (index >= 0) {

                // The original camera is remembered once and untagged, so Camera.main reports the
                // state camera while the conversation runs.
                if (_LastCamera == null) {
                    _LastCamera = Camera.main;
                    _LastCamera.tag = "Untagged";
                }

                if (_CurrentCamera != null) {
                    _CurrentCamera.enabled = false;
                    _CurrentCamera.tag = "Untagged";
                }

                // The camera sits on or under the state's cameraPosition; if none is found, only a
                // message is logged.
                _CurrentCamera = _states [index].cameraPosition.GetComponentInChildren<Camera> ();
                if (_CurrentCamera != null) {
                    _LastCamera.enabled = false;
                    _CurrentCamera.enabled = true;
                    _CurrentCamera.tag = "MainCamera";
                } else {
                    Debug.Log ("camera is null");
                }
            }
        } else {
            Debug.Log ("Main camera is null");
        }
    }

    /// <summary>
    /// Keeps the character on the chosen dialog state position every frame.
    /// </summary>
    /// <param name="target">The new character position.</param>
    /// <param name="follower">Follower.</param>
    private IEnumerator UpdateCharacterPosition(Transform target, Transform follower)
    {
        // Never ends by itself. It yields once per frame and is stopped by StopAllCoroutines in
        // DialogButtonPressEvent or DialogForcedFinish, or when Unity stops this component's
        // coroutines.
        while (true)
        {
            follower.position = target.position;
            follower.rotation = target.rotation;
            yield return null;
        }
    }

    /// <summary>
    /// Puts the character face to default.
    /// </summary>
    private void ResetCharacterExpressionsToDefault()
    {
        // Needs all four character transforms and their AnimatorControllerMask components;
        // StartAnimation skips any layer already in the Default state.
        ConversationController.Instance.amyTransform.GetComponent<AnimatorControllerMask>().StartAnimation("Default");
        ConversationController.Instance.grandpaTransform.GetComponent<AnimatorControllerMask>().StartAnimation("Default");
        ConversationController.Instance.motherTransform.GetComponent<AnimatorControllerMask>().StartAnimation("Default");
        ConversationController.Instance.fatherTransform.GetComponent<AnimatorControllerMask>().StartAnimation("Default");
    }
    
    /// <summary>
    /// Recovers the camera position.
    /// </summary>
    private void RecoverCameraPosition()
    {
        // Both camera fields stay set afterwards. The next SetCameraPosition disables
        // _CurrentCamera again and keeps _LastCamera as the camera to return to.
        if (_CurrentCamera != null) {
            _CurrentCamera.enabled = false;
            _CurrentCamera.tag = "Untagged";
        }
        
        if (_LastCamera != null) {
            _LastCamera.enabled = true;
            _LastCamera.tag = "MainCamera";
        }
    }

    /// <summary>
    /// Controls the time the conversation lines will sustain.
    /// </summary>
    /// <param name="timeActive">Time active.</param>
    private IEnumerator ControlLineTime(float timeActive)
    {
        // WaitForSeconds counts scaled game time, so setting Time.timeScale to 0 also holds the
        // line. The timer started before _currentDialog moved on, so the call below shows the
        // following line.
        yield return new WaitForSeconds (timeActive);
        DialogButtonPressEvent ();
    }

    /// <summary>
    /// Ends the game.
    /// </summary>
    private void EndGame()
    {
        // Reached only from a line with an end_game attribute; on this path the conversation UI is
        // not closed and OnDialogFinish is not raised.
        GameController.EndGameHandler ();
    }
}
