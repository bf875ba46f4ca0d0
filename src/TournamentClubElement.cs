/*
 * A single row in a tournament club list. It shows a club's name, logo and top default strength,
 * displays an order number given by its owner, and forwards presses of its remove button to the
 * callback passed to Init. The validity flag is only stored here: SetValid writes it and IsValid
 * reads it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TournamentClubElement : MonoBehaviour
{
    [SerializeField] private Button _removeButton;
    [SerializeField] private Image _image;
    [SerializeField] private TextMeshProUGUI _counter;
    [SerializeField] private TextMeshProUGUI _text;
    [SerializeField] private TextMeshProUGUI _powerTxt;

    private Club _targetClub;
    private bool _isValid = true;
    
    public Club TargetClub => _targetClub;
    public bool IsValid => _isValid;

    public void Init(Club targetClub, Action removeAction)
    {
        _targetClub = targetClub;
        _text.text = targetClub.Name;
        _image.sprite = targetClub.TeamLogo;
        _powerTxt.text = $"{ClubHelper.GetTopStrengthOfClub(targetClub, CoreSystem.StrengthTypes.DefaultStrength)}xx";
        _removeButton.onClick.AddListener(() =>
        {
            RemoveButtonPressed(removeAction);
        });
    }

    /// <summary>
    /// Tints only the remove button's own Image; if the button carries no Image, nothing changes.
    /// </summary>
    public void Dyeing(Color color)
    {
        var image = _removeButton.GetComponent<Image>();
        if (image != null)
        {
            image.color = color;
        }
    }
    public void SetValid(bool isValid)
    {
        _isValid = isValid;
    }

    public void OrderNumbers(int number)
    {
        _counter.text = number.ToString();
    }

    public void DeactivateRemoveButton()
    {
        _removeButton.interactable = false;
    }

    private void RemoveButtonPressed(Action removeAction)
    {
        removeAction?.Invoke();
    }
}
